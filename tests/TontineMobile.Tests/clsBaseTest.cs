using System;
using System.Data;
using System.Globalization;
using System.Threading;
using System.IO;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TontineMobile.Tests
{
    /// <summary>
    /// Base des tests : une base neuve par execution, et l'ecriture des donnees que chaque test insere
    /// </summary>
    public abstract class clsBaseTest
    {
        /// <summary>
        /// This is the APK version sent with every call that checks a session or a licence.
        /// </summary>
        protected const string VERSIONAPK = "1.0.0";

        static clsBaseTest()
        {
            // Dates such as "10/12/2026" are read day first, and amounts are formatted the French
            // way.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("fr-FR");
            //Sous Mono, le premier HttpUtility.UrlEncode lit la configuration web, qui remplace alors celle des tests (hote sans
            //assembly d'entree) par machine.config : l'encodeur est donne d'avance, comme le ferait la configuration
            System.Web.Util.HttpEncoder.Current = new System.Web.Util.HttpEncoder();
            // The database is deleted once per run and then shared by every test. Each test
            // therefore works in its own agency (A40, A41, ...) and counts only that agency's
            // rows. Parallel runs are disabled for the same reason.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TontineMobileTests.db"));
        }

        protected clsBaseTest()
        {
            // The default only covers threads that have no culture of their own, so it is applied
            // to the thread that runs each test.
            Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture;
        }

        protected static int pvgExecuter(string vppRequete, params object[] vppValeurs)
        {
            // Values bind to @P0, @P1, ... in order. A single value can be used several times as
            // @P0.
            return new clsDonnee().pvgExecuterRequete(vppRequete, pvpNoms(vppValeurs), vppValeurs);
        }

        protected static DataTable pvgLire(string vppRequete, params object[] vppValeurs)
        {
            return new clsDonnee().pvgExecuterRequeteDataSet(vppRequete, pvpNoms(vppValeurs), vppValeurs).Tables[0];
        }

        //Parametres @P0, @P1, ... dans l'ordre des valeurs
        private static object[] pvpNoms(object[] vppValeurs)
        {
            object[] vlpNoms = new object[vppValeurs.Length];
            for (int i = 0; i < vlpNoms.Length; i++) vlpNoms[i] = "@P" + i;
            return vlpNoms;
        }

        protected static void pvgCreerCompteWeb(string SL_LOGIN, string SL_MOTPASSE, string CW_TYPEOPERATEUR, string AG_CODEAGENCE, string OP_CODEOPERATEUR, string CL_IDCLIENT)
        {
            // Every web account gets the same phone number.
            pvgExecuter("INSERT INTO MICCOMPTEWEB (SL_LOGIN, SL_MOTPASSE, CW_TYPEOPERATEUR, AG_CODEAGENCE, OP_CODEOPERATEUR, CL_IDCLIENT, CL_TELEPHONE) VALUES (@P0, @P1, @P2, @P3, @P4, @P5, '0102030405')",
                SL_LOGIN, SL_MOTPASSE, CW_TYPEOPERATEUR, AG_CODEAGENCE, OP_CODEOPERATEUR, CL_IDCLIENT);
        }

        //Compte web (mot de passe "mdp") et sa session ouverte comme a la connexion; rend la cle
        protected static string pvgOuvrirSession(string SL_LOGIN, string CW_TYPEOPERATEUR, string AG_CODEAGENCE, string OP_CODEOPERATEUR, string CL_IDCLIENT)
        {
            pvgCreerCompteWeb(SL_LOGIN, "mdp", CW_TYPEOPERATEUR, AG_CODEAGENCE, OP_CODEOPERATEUR, CL_IDCLIENT);
            // The session is opened as at login, and the first result carries its key.
            return new clsTontinewebWSBLL().pvgChargerAPartirDataSet(new clsDonnee(), "FR", SL_LOGIN, "mdp", CW_TYPEOPERATEUR)[0].SL_CLESESSION;
        }

        //Session d'un operateur de l'agence A01
        protected static string pvgSessionOperateur(string SL_LOGIN)
        {
            // This is an operator account (type "04") of agency A01 for operator OP1.
            return pvgOuvrirSession(SL_LOGIN, "04", "A01", "OP1", "");
        }
    }
}
