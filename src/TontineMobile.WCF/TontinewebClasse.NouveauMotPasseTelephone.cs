/*
 * Three WCF operations screen the parameters sent by the mobile client and then hand the work to
 * clsTontinewebWSBLL, using the clsDonnee object shared by the partial class. Each operation
 * checks its inputs in a fixed order. On the first missing or malformed value it returns one
 * result object whose SL_CODEMESSAGE, SL_RESULTAT and SL_MESSAGE come from
 * pvgMobileSystemeException for a message code. Once all checks pass, it loads OE_D and OE_X from
 * app settings into clsDonnee, starts a transaction, calls the business layer and ends the
 * transaction in a finally block. The caller receives only the first element of the result list.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using TontineMobile.WSTOOLS;
using TontineMobile.WSBLL;
using TontineMobile.BOJ;
using WEB.WSTOOLS.clsDate;
using System.Configuration;
using System.Data.SqlClient;

namespace TontineMobile.WCF
{
    // REMARQUE : vous pouvez utiliser la commande Renommer du menu Refactoriser pour changer le nom de classe "TontinewebClasse" à la fois dans le code et le fichier de configuration.
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        /// CETTE FONCTION PERMET DE FAIRE LES CONTROLES DE LICENCE OU DE NOUVEAU MOT DE PASSE
        /// </summary>
        /// <param name="DATEJOURNEE"></param>
        /// <param name="SL_MOTPASSE"></param>
        /// <param name="RP_CODEVALIDATION"></param>
        /// <param name="RP_DATE"></param>
        /// <param name="RP_HEURE"></param>
        /// <param name="SL_VERSIONAPK"></param>
        /// <param name="LG_CODELANGUE"></param>
        /// <param name="OS_MACADRESSE"></param>
        /// <param name="TYPEOPERATION">01=ReinitialisationMotPasse 02=Generationdelalicence</param>
        /// <returns></returns>
        public clsMiccomptewebUserNewPassword pvgUserNewPassword(string DATEJOURNEE, string SL_MOTPASSE, string RP_CODEVALIDATION, string RP_DATE, string RP_HEURE, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE, string TYPEOPERATION)
        {
            // Its OR_BOOLEEN is passed, negated, to pvgTerminerTransaction in the finally block;
            // SetValue(false) is called on it there when the first result reports FALSE.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            // Only after the configuration is read inside the try block does this object hold the
            // OE_D and OE_X settings; the validation branches assign its OE_D to clsDonnee before
            // that point.
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // The returned value is always element 0 of this list, so every exit path must leave
            // at least one entry in it.
            List<clsMiccomptewebUserNewPassword> laclMiccomptewebUserNewPassword = new List<clsMiccomptewebUserNewPassword>();
            // The single response object that each validation branch and each catch block fills
            // with the message code, result flag and message.
            clsMiccomptewebUserNewPassword clsMiccomptewebUserNewPassword = new clsMiccomptewebUserNewPassword();
            // Receives the rows from pvgMobileSystemeException and from the session and licence
            // checks; each caller reads only row 0.
            List<clsMiccomptewebResultat> clsMiccomptewebResultat = new List<clsMiccomptewebResultat>();
            // The checks run in this order and the first failure wins: language MSB0255, MAC
            // address MSB0241, APK version MSB0001, password MSB0004, validation code MSB0013,
            // date MSB0014, date format through pvgTestSiDate1 MSB0015, time MSB0016, operation
            // type MSB0006, then any type other than "01" or "02" MSB0034. For example, with a
            // language set but an empty MAC address, the second branch returns MSB0241 before the
            // version is even looked at. An empty language code is still passed to the message
            // lookup.
            if (string.IsNullOrEmpty(LG_CODELANGUE)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01"); clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; laclMiccomptewebUserNewPassword.Add(clsMiccomptewebUserNewPassword); return laclMiccomptewebUserNewPassword[0]; }
            else if (string.IsNullOrEmpty(OS_MACADRESSE)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01"); clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; laclMiccomptewebUserNewPassword.Add(clsMiccomptewebUserNewPassword); return laclMiccomptewebUserNewPassword[0]; }
            else if (string.IsNullOrEmpty(SL_VERSIONAPK)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01"); clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; laclMiccomptewebUserNewPassword.Add(clsMiccomptewebUserNewPassword); return laclMiccomptewebUserNewPassword[0]; }
            else if (string.IsNullOrEmpty(SL_MOTPASSE)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01"); clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; laclMiccomptewebUserNewPassword.Add(clsMiccomptewebUserNewPassword); return laclMiccomptewebUserNewPassword[0]; }
            else if (string.IsNullOrEmpty(RP_CODEVALIDATION)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0013", "01"); clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; laclMiccomptewebUserNewPassword.Add(clsMiccomptewebUserNewPassword); return laclMiccomptewebUserNewPassword[0]; }
            else if (string.IsNullOrEmpty(RP_DATE)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01"); clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; laclMiccomptewebUserNewPassword.Add(clsMiccomptewebUserNewPassword); return laclMiccomptewebUserNewPassword[0]; }
            else if (WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(RP_DATE) == false) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01"); clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; laclMiccomptewebUserNewPassword.Add(clsMiccomptewebUserNewPassword); return laclMiccomptewebUserNewPassword[0]; }
            else if (string.IsNullOrEmpty(RP_HEURE)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0016", "01"); clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; laclMiccomptewebUserNewPassword.Add(clsMiccomptewebUserNewPassword); return laclMiccomptewebUserNewPassword[0]; }
            else if (string.IsNullOrEmpty(TYPEOPERATION)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01"); clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; laclMiccomptewebUserNewPassword.Add(clsMiccomptewebUserNewPassword); return laclMiccomptewebUserNewPassword[0]; }
            else if (TYPEOPERATION != "01" && TYPEOPERATION != "02") { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0034", "01"); clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; laclMiccomptewebUserNewPassword.Add(clsMiccomptewebUserNewPassword); return laclMiccomptewebUserNewPassword[0]; }
            else
            {
                // Only this branch opens a transaction. The validation returns above leave
                // clsDonnee without one, and the finally block below runs only for this try.
                try
                {
                    // Both settings are read from configuration on every call, before clsDonnee is
                    // used for database work.
                    clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"]; clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                    // From here on, every exit from the try, including the early returns below,
                    // passes through the finally block that closes this transaction.
                    clsDonnee.pvgDemarrerTransaction();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    // The session-key check is given the APK version with empty strings for the
                    // other three values and mode "02". A FALSE in row 0 stops the request.
                    clsMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, "", "", "", SL_VERSIONAPK, "02");
                    // The comparison is against the exact string "FALSE", so any other value,
                    // including a differently cased one, counts as success.
                    if (clsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                    {
                        // Copies the failure from the session check into the response so the
                        // client sees that check's own message code.
                        clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                        clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                        clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                        // The entry added here becomes element 0, which the finally block tests
                        // before this return completes.
                        laclMiccomptewebUserNewPassword.Add(clsMiccomptewebUserNewPassword);
                        // The return value is fetched first, then the finally block runs; it sees
                        // FALSE, calls SetValue(false) and ends the transaction.
                        return laclMiccomptewebUserNewPassword[0];
                    }
                    // The licence is checked against the device MAC address in mode "01", and only
                    // after the session key has passed.
                    clsMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");
                    // Same exact "FALSE" test as the session check; on failure the licence message
                    // is returned and the business call is skipped.
                    if (clsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                    {
                        // Mirrors the session-failure branch, this time with the licence check's
                        // message.
                        clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                        clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                        clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                        // Adding to the still-empty list puts the failure at index 0 for the
                        // finally block.
                        laclMiccomptewebUserNewPassword.Add(clsMiccomptewebUserNewPassword);
                        return laclMiccomptewebUserNewPassword[0];
                    }
                    // The business call returns a whole new list that replaces the local one, so
                    // the finally block and the final return read its first row.
                    laclMiccomptewebUserNewPassword = clsTontinewebWSBLL.pvgUserNewPassword(clsDonnee, LG_CODELANGUE, SL_MOTPASSE, RP_CODEVALIDATION, RP_DATE, RP_HEURE, TYPEOPERATION);
                }
                catch (SqlException clsSqlException)
                {
                    // A database error is reported as a FALSE result carrying the exception text,
                    // with no message code set.
                    clsMiccomptewebUserNewPassword.SL_RESULTAT = "FALSE";
                    clsMiccomptewebUserNewPassword.SL_MESSAGE = clsSqlException.Message;
                    // Insert at position 0 puts the error first even if the list already holds
                    // rows, so the finally block treats the call as failed.
                    laclMiccomptewebUserNewPassword.Insert(0, clsMiccomptewebUserNewPassword);
                }
                catch (Exception ex)
                {
                    // Any other exception, such as a failure in the configuration or transaction
                    // calls, is turned into a FALSE result in the same way.
                    clsMiccomptewebUserNewPassword.SL_RESULTAT = "FALSE";
                    clsMiccomptewebUserNewPassword.SL_MESSAGE = ex.Message;
                    // Like the SQL case, the error goes to the front of the list so it is what
                    // gets returned and what decides the transaction outcome.
                    laclMiccomptewebUserNewPassword.Insert(0, clsMiccomptewebUserNewPassword);
                }
                finally
                {
                    // Only a first row equal to "FALSE" triggers SetValue(false); if the list were
                    // empty here, the index itself would throw out of the finally block.
                    if (laclMiccomptewebUserNewPassword[0].SL_RESULTAT == "FALSE") clsObjetRetour.SetValue(false);
                    // The transaction outcome follows the negation of OR_BOOLEEN after the
                    // possible SetValue(false) above.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }
            }
            // Reached only after the try block finishes without an early return, or after a catch;
            // it hands back the business result or the inserted error.
            return laclMiccomptewebUserNewPassword[0];
        }

        /// <summary>
        /// CETTE METHODE PERMET DE VERIFIER L'EXISTENCE D'UN TELEPHONE OPERATEUR
        /// </summary>
        /// <param name="DATEJOURNEE"></param>
        /// <param name="AG_CODEAGENCE"></param>
        /// <param name="OS_MACADRESSE"></param>
        /// <param name="OS_CODEVALIDATION"></param>
        /// <param name="TYPEOPERATION"></param>
        /// <param name="SL_LOGIN"></param>
        /// <param name="SL_MOTDEPASSE"></param>
        /// <param name="SL_CLESESSION"></param>
        /// <param name="SL_VERSIONAPK"></param>
        /// <param name="LG_CODELANGUE"></param>
        /// <returns></returns>
        public clsTelephoneoperateur pvgTelephoneoperateur(string DATEJOURNEE, string AG_CODEAGENCE, string OS_MACADRESSE, string OS_CODEVALIDATION, string TYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE)
        {
            // In this method the finally block never calls SetValue, so pvgTerminerTransaction
            // always gets the negation of this object's initial OR_BOOLEEN.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // Holds the business-layer result; the method returns its element 0.
            List<clsTelephoneoperateur> dsTelephoneoperateur = new List<clsTelephoneoperateur>();
            // Filled only by a validation branch or a catch block; success results come straight
            // from the business layer.
            clsTelephoneoperateur clsTelephoneoperateur = new clsTelephoneoperateur();
            // Receives the message row from pvgMobileSystemeException in the validation branches.
            List<clsMiccomptewebResultat> clsMiccomptewebResultat = new List<clsMiccomptewebResultat>();
            // Checks in order: language MSB0255, APK version MSB0001, then an empty operation type
            // and any type other than "01" or "02", both MSB0034. Type "01" then requires
            // OS_CODEVALIDATION (MSB0013), and type "02" requires OS_MACADRESSE (MSB0241). For
            // example, type "02" with an empty code but a MAC address passes, because the code is
            // checked only for "01".
            if (string.IsNullOrEmpty(LG_CODELANGUE)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01"); clsTelephoneoperateur.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsTelephoneoperateur.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsTelephoneoperateur.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; dsTelephoneoperateur.Add(clsTelephoneoperateur); return dsTelephoneoperateur[0]; }
            else if (string.IsNullOrEmpty(SL_VERSIONAPK)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01"); clsTelephoneoperateur.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsTelephoneoperateur.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsTelephoneoperateur.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; dsTelephoneoperateur.Add(clsTelephoneoperateur); return dsTelephoneoperateur[0]; }
            else if (string.IsNullOrEmpty(TYPEOPERATION)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0034", "01"); clsTelephoneoperateur.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsTelephoneoperateur.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsTelephoneoperateur.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; dsTelephoneoperateur.Add(clsTelephoneoperateur); return dsTelephoneoperateur[0]; }
            else if (TYPEOPERATION != "01" && TYPEOPERATION != "02") { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0034", "01"); clsTelephoneoperateur.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsTelephoneoperateur.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsTelephoneoperateur.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; dsTelephoneoperateur.Add(clsTelephoneoperateur); return dsTelephoneoperateur[0]; }
            else if (TYPEOPERATION == "01" && string.IsNullOrEmpty(OS_CODEVALIDATION)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0013", "01"); clsTelephoneoperateur.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsTelephoneoperateur.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsTelephoneoperateur.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; dsTelephoneoperateur.Add(clsTelephoneoperateur); return dsTelephoneoperateur[0]; }
            else if (TYPEOPERATION == "02" && string.IsNullOrEmpty(OS_MACADRESSE)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01"); clsTelephoneoperateur.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsTelephoneoperateur.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsTelephoneoperateur.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; dsTelephoneoperateur.Add(clsTelephoneoperateur); return dsTelephoneoperateur[0]; }
            else
            {
                // No session or licence check is made here; once the parameters pass, the business
                // lookup runs directly inside the transaction.
                try
                {
                    // Loads the same two configuration settings as the other operations before the
                    // transaction starts.
                    clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"]; clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                    // Begins the unit of work that the finally block ends whether or not the
                    // lookup succeeds.
                    clsDonnee.pvgDemarrerTransaction();
                    // A fresh business-layer instance is created for each request.
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    // The agency, MAC address, validation code and operation type are passed
                    // through; the result list replaces the empty local one.
                    dsTelephoneoperateur = clsTontinewebWSBLL.pvgTelephoneoperateur(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, OS_MACADRESSE, OS_CODEVALIDATION, TYPEOPERATION);
                }
                catch (SqlException clsSqlException)
                {
                    // The list is still the empty one here, because the assignment above never
                    // completes when the call throws, so Add places the error at index 0.
                    clsTelephoneoperateur.SL_RESULTAT = "FALSE";
                    clsTelephoneoperateur.SL_MESSAGE = clsSqlException.Message;
                    // Add rather than Insert relies on that empty list; the returned element 0 is
                    // therefore this error object.
                    dsTelephoneoperateur.Add(clsTelephoneoperateur);
                }
                catch (Exception ex)
                {
                    // Non-SQL exceptions produce the same FALSE response with the exception
                    // message.
                    clsTelephoneoperateur.SL_RESULTAT = "FALSE";
                    clsTelephoneoperateur.SL_MESSAGE = ex.Message;
                    // Same reasoning as the SQL branch: the list is empty, so the error becomes
                    // element 0.
                    dsTelephoneoperateur.Add(clsTelephoneoperateur);
                }
                finally
                {
                    // The result is not inspected before ending the transaction, so a FALSE
                    // business result does not change the argument passed.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }
            }
            // If the business layer returned an empty list without throwing, this index would
            // throw to the caller.
            return dsTelephoneoperateur[0];
        }

        /// <summary>
        /// Handles only operation type "01": it checks the device and phone number, runs the
        /// business step inside a transaction, and on a TRUE result sends an SMS through
        /// clsSmsoutWSBLL. The caller's OP_CODEOPERATEUR is replaced with an empty string before
        /// the business call, and a failed SMS changes only the message and API fields, not
        /// SL_RESULTAT.
        /// </summary>
        public clsTelephoneoperateur pvgTelephoneoperateurCreationcpte(string DATEJOURNEE, string AG_CODEAGENCE, string OS_MACADRESSE, string OS_CODEVALIDATION, string OS_TELEPHONE, string OP_CODEOPERATEUR, string TYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE)
        {
            // As in pvgUserNewPassword, SetValue(false) is called on this object when element 0
            // reports FALSE, which changes what pvgTerminerTransaction receives.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // The business result list; after a successful call, element 0 also carries the fields
            // used to build the SMS.
            List<clsTelephoneoperateur> dsTelephoneoperateur = new List<clsTelephoneoperateur>();
            // Error carrier used by the validation branches and the catch blocks.
            clsTelephoneoperateur clsTelephoneoperateur = new clsTelephoneoperateur();
            // Receives the message row from the validation lookups.
            List<clsMiccomptewebResultat> clsMiccomptewebResultat = new List<clsMiccomptewebResultat>();
            // First-stage checks: language MSB0255, APK version MSB0001, then an empty operation
            // type or any type other than "01", both MSB0034. Unlike pvgTelephoneoperateur, type
            // "02" is rejected here.
            if (string.IsNullOrEmpty(LG_CODELANGUE)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01"); clsTelephoneoperateur.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsTelephoneoperateur.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsTelephoneoperateur.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; dsTelephoneoperateur.Add(clsTelephoneoperateur); return dsTelephoneoperateur[0]; }
            else if (string.IsNullOrEmpty(SL_VERSIONAPK)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01"); clsTelephoneoperateur.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsTelephoneoperateur.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsTelephoneoperateur.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; dsTelephoneoperateur.Add(clsTelephoneoperateur); return dsTelephoneoperateur[0]; }
            else if (string.IsNullOrEmpty(TYPEOPERATION)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0034", "01"); clsTelephoneoperateur.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsTelephoneoperateur.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsTelephoneoperateur.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; dsTelephoneoperateur.Add(clsTelephoneoperateur); return dsTelephoneoperateur[0]; }
            else if (TYPEOPERATION != "01") { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0034", "01"); clsTelephoneoperateur.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsTelephoneoperateur.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsTelephoneoperateur.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; dsTelephoneoperateur.Add(clsTelephoneoperateur); return dsTelephoneoperateur[0]; }
            else
            {
                // Whatever operator code the caller sent is discarded, so the business call always
                // receives an empty string.
                OP_CODEOPERATEUR = "";
                // Second-stage checks, in order: MAC address required (MSB0241), phone number
                // required (MSB0240), no spaces (MSB0011), then no hyphens or slashes (both
                // MSB0012). Each test compares the number with itself after Replace removes the
                // character, so "07 12" fails on the space while "0712" passes all three.
                if (string.IsNullOrEmpty(OS_MACADRESSE)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01"); clsTelephoneoperateur.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsTelephoneoperateur.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsTelephoneoperateur.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; dsTelephoneoperateur.Add(clsTelephoneoperateur); return dsTelephoneoperateur[0]; }
                else if (string.IsNullOrEmpty(OS_TELEPHONE)) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0240", "01"); clsTelephoneoperateur.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsTelephoneoperateur.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsTelephoneoperateur.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; dsTelephoneoperateur.Add(clsTelephoneoperateur); return dsTelephoneoperateur[0]; }
                else if (OS_TELEPHONE.Replace(" ", "") != OS_TELEPHONE) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0011", "01"); clsTelephoneoperateur.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsTelephoneoperateur.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsTelephoneoperateur.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; dsTelephoneoperateur.Add(clsTelephoneoperateur); return dsTelephoneoperateur[0]; }
                else if (OS_TELEPHONE.Replace("-", "") != OS_TELEPHONE) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0012", "01"); clsTelephoneoperateur.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsTelephoneoperateur.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsTelephoneoperateur.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; dsTelephoneoperateur.Add(clsTelephoneoperateur); return dsTelephoneoperateur[0]; }
                else if (OS_TELEPHONE.Replace("/", "") != OS_TELEPHONE) { TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D; clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0012", "01"); clsTelephoneoperateur.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE; clsTelephoneoperateur.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT; clsTelephoneoperateur.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE; dsTelephoneoperateur.Add(clsTelephoneoperateur); return dsTelephoneoperateur[0]; }
                else
                {
                    // Runs only when the phone number contains none of the rejected characters.
                    try
                    {
                        // Same configuration loading as the other operations.
                        clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"]; clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                        // The SMS step below runs inside this same transaction, so its exceptions
                        // also reach the catch blocks and the finally block.
                        clsDonnee.pvgDemarrerTransaction();
                        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                        // The phone number is passed exactly as received; the prefixing below
                        // affects only the number given to the SMS call.
                        dsTelephoneoperateur = clsTontinewebWSBLL.pvgTelephoneoperateurCreationcpte(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, OS_MACADRESSE, OS_CODEVALIDATION, OS_TELEPHONE, OP_CODEOPERATEUR, TYPEOPERATION);
                        // An SMS is sent only when the business result's first row is exactly
                        // "TRUE".
                        if (dsTelephoneoperateur[0].SL_RESULTAT == "TRUE")
                        {
                            // Separate business object for outgoing SMS processing.
                            clsSmsoutWSBLL clsSmsoutWSBLL = new clsSmsoutWSBLL();
                            // Only a number of exactly 8 characters is prefixed. For example,
                            // "07123456" becomes "0022507123456", 13 characters, while numbers of
                            // any other length go to the SMS call unchanged.
                            if (OS_TELEPHONE.Length == 8)
                                OS_TELEPHONE = "00225" + OS_TELEPHONE;
                            // Passed as the message-date argument of the SMS call, always empty
                            // here.
                            string DATEMESSAGE = "";
                            // Replaced at once by the object returned from pvgTraitementSms.
                            clsParams clsParams = new clsParams();
                            // Agency, point of sale, account, object name, operator, SMS text and
                            // the two labels all come from the first business row.
                            // OP_DATEOPERATION is parsed with DateTime.Parse, so a value it cannot
                            // read throws and is handled by the general catch block.
                            clsParams = clsSmsoutWSBLL.pvgTraitementSms(clsDonnee, dsTelephoneoperateur[0].AG_CODEAGENCE, dsTelephoneoperateur[0].PV_CODEPOINTVENTE, dsTelephoneoperateur[0].CO_CODECOMPTE, dsTelephoneoperateur[0].OB_NOMOBJET, OS_TELEPHONE, dsTelephoneoperateur[0].OP_CODEOPERATEUR, DateTime.Parse(dsTelephoneoperateur[0].OP_DATEOPERATION), "", DATEMESSAGE, "", dsTelephoneoperateur[0].SL_SMSOPERATEUR, "0024", "0", "01/01/1900", "0", "0", "N", "0", dsTelephoneoperateur[0].SL_LIBELLE1, dsTelephoneoperateur[0].SL_LIBELLE2);
                            // The SMS outcome is stored in the separate API fields, leaving
                            // SL_RESULTAT as the business layer set it.
                            dsTelephoneoperateur[0].SL_RESULTATAPI = clsParams.SL_RESULTAT;
                            // Keeps the SMS service's message apart from the business message.
                            dsTelephoneoperateur[0].SL_MESSAGEAPI = clsParams.SL_MESSAGE;
                            // On SMS failure the API message is appended after a space to the
                            // business message, while the result flag stays TRUE, so the
                            // transaction outcome is not affected.
                            if (clsParams.SL_RESULTAT == "FALSE")
                                dsTelephoneoperateur[0].SL_MESSAGE = dsTelephoneoperateur[0].SL_MESSAGE + " " + dsTelephoneoperateur[0].SL_MESSAGEAPI;
                        }

                    }
                    catch (SqlException clsSqlException)
                    {
                        // A database error from either the business call or the SMS step becomes a
                        // FALSE result with the exception text.
                        clsTelephoneoperateur.SL_RESULTAT = "FALSE";
                        clsTelephoneoperateur.SL_MESSAGE = clsSqlException.Message;
                        // Insert at 0 is needed because the list may already hold the business
                        // rows when the SMS step throws; the error must come first for the finally
                        // block.
                        dsTelephoneoperateur.Insert(0, clsTelephoneoperateur);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception, for example a failed date parse, is reported the
                        // same way.
                        clsTelephoneoperateur.SL_RESULTAT = "FALSE";
                        clsTelephoneoperateur.SL_MESSAGE = ex.Message;
                        // Again placed at the front so it outranks any TRUE row already in the
                        // list.
                        dsTelephoneoperateur.Insert(0, clsTelephoneoperateur);
                    }
                    finally
                    {
                        // A FALSE first row, from the business layer or from a catch block,
                        // triggers SetValue(false) before the transaction is ended.
                        if (dsTelephoneoperateur[0].SL_RESULTAT == "FALSE") clsObjetRetour.SetValue(false);
                        // Ends the transaction with the negation of OR_BOOLEEN as it stands after
                        // the check above.
                        clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                    }
                }
            }
            // Returns element 0, which is the business row updated with the SMS fields, or the
            // inserted error.
            return dsTelephoneoperateur[0];
        }

    }
}
