/*
 * Answers three list requests: tontine transactions, tontine transfers and the network listing,
 * each as a list of result objects. Each method runs its inputs through an ordered chain of
 * checks. The first failing check asks clsTontinewebWSBLL.pvgMobileSystemeException for the
 * message behind a fixed code and returns a one-item list carrying that message's code, result and
 * text. When every check passes, the method reads the OE_D and OE_X app settings into the shared
 * clsDonnee, opens a database transaction, and validates the session key and then the licence.
 * Only after that does it ask the BLL for the real rows. Exceptions inside that path become a
 * one-item list whose SL_RESULTAT is "FALSE", and a finally block hands the outcome to
 * clsDonnee.pvgTerminerTransaction.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using TontineMobile.BOJ;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using System.Configuration;
using System.ServiceModel;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {

        //-------------------------------Méthode pour les transactions Tontines-----------------
        /// <summary>
        /// Méthode retournant la liste des transactions tontines
        /// </summary>
        /// <param name="AG_CODEAGENCE"></param>
        /// <param name="CL_CODECLIENT"></param>
        /// <param name="CL_TELEPHONE"></param>
        /// <param name="CT_CODECARTE"></param>
        /// <param name="DATEJOURNEE1"></param>
        /// <param name="DATEJOURNEE2"></param>
        /// <param name="ET_TYPEETAT"></param>
        /// <param name="SL_LOGIN"></param>
        /// <param name="SL_MOTDEPASSE"></param>
        /// <param name="SL_CLESESSION"></param>
        /// <param name="SL_VERSIONAPK"></param>
        /// <param name="LG_CODELANGUE"></param>
        /// <param name="OS_MACADRESSE"></param>
        /// <returns>Les transactions Tontines</returns>
        public List<clsTransactiontontine> pvgListeDesTransactionTontine(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string CL_TELEPHONE, string CT_CODECARTE, string DATEJOURNEE1, string DATEJOURNEE2, string ET_TYPEETAT, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION,
            string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {

            //Instance de l'objet de retour
            clsObjetRetour clsObjetRetour = new clsObjetRetour();

            //Creation de l'instance de l'objet de l'envoi
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();

            //Création de la liste des transactions tontines
            var ListetransactionTontine = new List<clsTransactiontontine>();

            //création d'une instance de la classe clsMiccomptewebResultat pour les résultats de validation
            var ListeclsMiccomptewebResultats = new List<clsMiccomptewebResultat>();

            //création d'une instance de la classe clsTransactiontontine pour le retour
            clsTransactiontontine clsTransactiontontine = new clsTransactiontontine();

            //Déclarer la variable du status de la transaction à False

            //Test si la langue est vide
            if (String.IsNullOrEmpty(LG_CODELANGUE))
            {
                //Appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // The language check comes first, so a request missing several fields reports only
                // the empty language. LG_CODELANGUE is still passed through, empty, and the lookup
                // must return at least one item because index 0 is read without a count check.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                // Only the first returned item is copied; any further items from the lookup are
                // dropped, and the single clsTransactiontontine created above serves as the status
                // carrier.
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                // The reply holds just this one status item, so the caller tells a rejected
                // request from real rows by reading SL_RESULTAT on item 0.
                ListetransactionTontine.Add(clsTransactiontontine);

                // Returning here skips the try block entirely, so no transaction is opened and
                // pvgTerminerTransaction is not called on this path.
                return ListetransactionTontine;

            }

            else if (String.IsNullOrEmpty(OS_MACADRESSE))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // Reached only with a language present. An empty MAC address is refused before any
                // version, date or credential check, and the licence step further down takes
                // OS_MACADRESSE.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else if (String.IsNullOrEmpty(SL_VERSIONAPK))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // An empty APK version is refused here; a present value is later handed to the
                // session-key validation together with the credentials.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }


            else if (String.IsNullOrEmpty(DATEJOURNEE1))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // The period checks run in a fixed order: both bounds present, then each bound
                // accepted by pvgTestSiDate1, then start not after end. This order means
                // pvgTestSiDate1 is never given an empty string.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0030", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else if (String.IsNullOrEmpty(DATEJOURNEE2))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // Same shape as the start-date branch but for the end of the period; it only runs
                // once the start is known to be non-empty.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0031", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }


            else if (WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE1) == false)
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // Format check on the start date. It comes before the ordering test, so
                // DateTime.Parse below only sees strings that pvgTestSiDate1 accepted.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0032", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }


            else if (WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE2) == false)
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // Format check on the end date, mirroring the one above, so both bounds are vetted
                // before they are compared.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0033", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else if (DateTime.Parse(DATEJOURNEE1) > DateTime.Parse(DATEJOURNEE2))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // Only a strictly later start fails: a start one day after the end is rejected
                // here, while equal dates pass. DateTime.Parse reads both strings with the current
                // culture and runs outside the try, so a parse failure here would reach the caller
                // as an exception.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0065", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else if (String.IsNullOrEmpty(SL_LOGIN))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // Credential checks come after the period checks, so a bad period is reported even
                // when the login is also missing.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else if (String.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // An empty password is refused before the session key is looked at. Login,
                // password and session key go together to pvgValidationdelaCledeSession later.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else if (String.IsNullOrEmpty(SL_CLESESSION))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // An empty session key ends the request here; a non-empty key is judged only by
                // the session validation inside the try.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else if (String.IsNullOrEmpty(ET_TYPEETAT))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // ET_TYPEETAT is the last required field. It is only tested for emptiness, not
                // against any set of values, and goes unchanged to the BLL query.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else
            {
                // Everything from reading the settings onward sits in the try. Settings, database,
                // validation and query failures therefore become a FALSE status item, and every
                // return inside still passes through the finally block.
                try
                {
                    //Lecture de la cle de cryptage
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];

                    //Lecture de l'utlisateur
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    //Initialisation de l'instance de clsDonnee
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                    //Initialisation de l'utilisateur
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

                    //Initialisation de la connexion à la BD
                    clsDonnee.pvgDemarrerTransaction();

                    //initialisation du modèle d'appel
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();


                    /*Validation de la cle de session--ÉTAPE 1 */
                    ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    // The session check runs with the transaction already open and passes "03",
                    // where the network listing passes "01". The match on "FALSE" is exact and
                    // case-sensitive, so any other value, null included, lets the request go on to
                    // the licence step.
                    if (ListeclsMiccomptewebResultats[0].SL_RESULTAT == "FALSE")
                    {
                        clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                        clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                        clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                        ListetransactionTontine.Add(clsTransactiontontine);
                        // This return still runs the finally block, which sees "FALSE" on item 0
                        // and passes the adjusted flag to pvgTerminerTransaction, so the
                        // transaction opened above is ended on this path too.
                        return ListetransactionTontine;
                    }

                    //Validation de la licence-ÉTAPE 2
                    ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "02");
                    // Licence validation is keyed on the MAC address with "02"; as in the session
                    // step, only an exact "FALSE" in the first result stops the request.
                    if (ListeclsMiccomptewebResultats[0].SL_RESULTAT == "FALSE")
                    {
                        clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                        clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                        clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                        ListetransactionTontine.Add(clsTransactiontontine);
                        // As with the session failure, the finally block still runs on this return
                        // and reads the FALSE item just added.
                        return ListetransactionTontine;
                    }

                    // The BLL result replaces the local list outright, so on success the reply is
                    // whatever rows the query built. AG_CODEAGENCE, CL_CODECLIENT, CL_TELEPHONE
                    // and CT_CODECARTE were not checked above and may reach it empty or null.
                    ListetransactionTontine = clsTontinewebWSBLL.pvgListeDesTransactionTontine(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, CL_CODECLIENT, CL_TELEPHONE, CT_CODECARTE, DATEJOURNEE1, DATEJOURNEE2, ET_TYPEETAT);

                }
                catch (System.Data.SqlClient.SqlException Sqlexception)
                {
                    // Items are only added just before a return, so whenever this handler runs the
                    // list is still empty. This error item becomes item 0 for the finally check.
                    // Only the result and text are set; SL_CODEMESSAGE keeps its initial value.
                    clsTransactiontontine.SL_RESULTAT = "FALSE";
                    clsTransactiontontine.SL_MESSAGE = Sqlexception.Message;
                    ListetransactionTontine.Add(clsTransactiontontine);

                }
                catch (Exception Exception)
                {
                    // Any other failure is reported the same way, with the exception message as
                    // SL_MESSAGE. Examples are an empty validation result whose index 0 throws, or
                    // an error raised inside the BLL.
                    clsTransactiontontine.SL_RESULTAT = "FALSE";
                    clsTransactiontontine.SL_MESSAGE = Exception.Message;
                    ListetransactionTontine.Add(clsTransactiontontine);
                }

                finally
                {
                    //Validation des transaction
                    if (ListetransactionTontine[0].SL_RESULTAT == "FALSE") clsObjetRetour.SetValue(false);
                    // The check just above reads item 0, so it needs the list to hold at least one
                    // item. After a validation failure or a caught exception that item is FALSE,
                    // and SetValue(false) runs before OR_BOOLEEN is negated and passed here. On
                    // success, the first row's own SL_RESULTAT decides.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);



                }

                // Reached after a successful query or a caught exception: the list is either the
                // BLL rows or a single FALSE status item.
                return ListetransactionTontine;



            }



        

        }
        //-------------------------------Méthode pour les virements Tontines-----------------
        /// <summary>
        /// Méthode retournant la liste des virements tontines
        /// </summary>
        /// <param name="AG_CODEAGENCE"></param>
        /// <param name="CL_CODECLIENT"></param>
        /// <param name="CT_CODECARTE"></param>
        /// <param name="DATEJOURNEE1"></param>
        /// <param name="DATEJOURNEE2"></param>
        /// <param name="ET_TYPEETAT"></param>
        /// <param name="SL_LOGIN"></param>
        /// <param name="SL_MOTDEPASSE"></param>
        /// <param name="SL_CLESESSION"></param>
        /// <param name="SL_VERSIONAPK"></param>
        /// <param name="LG_CODELANGUE"></param>
        /// <param name="OS_MACADRESSE"></param>
        /// <returns>Les virements Tontines</returns>
        public List<clsTransactiontontine> pvgListeDesVirementTontine(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string CT_CODECARTE, string DATEJOURNEE1, string DATEJOURNEE2, string ET_TYPEETAT, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION,
            string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {

            //Instance de l'objet de retour
            clsObjetRetour clsObjetRetour = new clsObjetRetour();

            //Creation de l'instance de l'objet de l'envoi
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();

            //Création de la liste des virements tontines
            var ListetransactionTontine = new List<clsTransactiontontine>();

            //création d'une instance de la classe clsMiccomptewebResultat pour les résultats de validation
            var ListeclsMiccomptewebResultats = new List<clsMiccomptewebResultat>();

            //création d'une instance de la classe clsTransactiontontine pour le retour
            clsTransactiontontine clsTransactiontontine = new clsTransactiontontine();

            //Déclarer la variable du status de la transaction à False

            //Test si la langue est vide
            if (String.IsNullOrEmpty(LG_CODELANGUE))
            {
                //Appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // Transfers use the same check order and the same message codes as the transaction
                // listing, so identical bad input gives identical errors on either call; an empty
                // language is reported first.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                // Status fields come from item 0 of the lookup. The transfer listing reuses
                // clsTransactiontontine as its reply type, so both listings share one reply shape.
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                // The reply is this one status item; callers read SL_RESULTAT on item 0 to see the
                // rejection.
                ListetransactionTontine.Add(clsTransactiontontine);

                // No transaction has been started yet, so returning from here needs no cleanup.
                return ListetransactionTontine;

            }

            else if (String.IsNullOrEmpty(OS_MACADRESSE))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // The MAC address is required up front; the licence step inside the try is keyed
                // on it.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else if (String.IsNullOrEmpty(SL_VERSIONAPK))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // An APK version that is missing is refused before the dates; a present one is
                // forwarded to the session validation.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }


            else if (String.IsNullOrEmpty(DATEJOURNEE1))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // Start of the period missing. Testing emptiness before the format test keeps
                // empty strings away from pvgTestSiDate1.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0030", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else if (String.IsNullOrEmpty(DATEJOURNEE2))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // End of the period missing; this branch is only reached once a start value is
                // present.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0031", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }


            else if (WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE1) == false)
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // A start date that pvgTestSiDate1 rejects ends the request before any parsing
                // happens.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0032", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }


            else if (WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE2) == false)
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // Same format test for the end date; both bounds must pass before they are
                // compared.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0033", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else if (DateTime.Parse(DATEJOURNEE1) > DateTime.Parse(DATEJOURNEE2))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // A start strictly after the end is refused, and a start equal to the end passes.
                // Both strings are parsed with DateTime.Parse outside the try block.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0065", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else if (String.IsNullOrEmpty(SL_LOGIN))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // Login missing; the credentials are checked only after the period is known to be
                // valid.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else if (String.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // Password missing. Together with the login and session key it is validated
                // against the database only once the transaction is open.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else if (String.IsNullOrEmpty(SL_CLESESSION))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // Session key missing; a present key is judged later by
                // pvgValidationdelaCledeSession.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else if (String.IsNullOrEmpty(ET_TYPEETAT))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // Report type missing. It is only tested for emptiness and passes unchanged to the
                // transfer query.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                ListetransactionTontine.Add(clsTransactiontontine);

                return ListetransactionTontine;
            }

            else
            {
                // From here on the work runs under a database transaction. Any exception thrown
                // inside becomes a FALSE status item, and the finally block hands the outcome to
                // pvgTerminerTransaction.
                try
                {
                    //Lecture de la cle de cryptage
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];

                    //Lecture de l'utlisateur
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    //Initialisation de l'instance de clsDonnee
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                    //Initialisation de l'utilisateur
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

                    //Initialisation de la connexion à la BD
                    clsDonnee.pvgDemarrerTransaction();

                    //initialisation du modèle d'appel
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();


                    /*Validation de la cle de session--ÉTAPE 1 */
                    ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    // Session validation with "03". The match on "FALSE" is exact, so any other
                    // value, null included, lets the request continue to the licence step.
                    if (ListeclsMiccomptewebResultats[0].SL_RESULTAT == "FALSE")
                    {
                        clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                        clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                        clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                        // The reply is this single item, carrying the validation's code, result
                        // and text.
                        ListetransactionTontine.Add(clsTransactiontontine);
                        // The finally block still runs after this return and reads the FALSE item
                        // before ending the transaction.
                        return ListetransactionTontine;
                    }

                    //Validation de la licence-ÉTAPE 2
                    ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "02");
                    // Licence check keyed on the MAC address; only an exact "FALSE" on the first
                    // result stops here.
                    if (ListeclsMiccomptewebResultats[0].SL_RESULTAT == "FALSE")
                    {
                        clsTransactiontontine.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                        clsTransactiontontine.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                        clsTransactiontontine.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                        ListetransactionTontine.Add(clsTransactiontontine);
                        // As on the session failure, this return goes through the finally block
                        // with a FALSE item 0.
                        return ListetransactionTontine;
                    }

                    // Unlike the transaction listing, no telephone number is passed. Agency,
                    // client and card codes reach the BLL unvalidated, possibly empty or null, and
                    // the returned list replaces the local one.
                    ListetransactionTontine = clsTontinewebWSBLL.pvgListeDesVirementTontine(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, CL_CODECLIENT, CT_CODECARTE, DATEJOURNEE1, DATEJOURNEE2, ET_TYPEETAT);

                }
                catch (System.Data.SqlClient.SqlException Sqlexception)
                {
                    // The list is still empty when this handler runs, so this item becomes item 0
                    // for the finally check. SL_CODEMESSAGE keeps its initial value.
                    clsTransactiontontine.SL_RESULTAT = "FALSE";
                    clsTransactiontontine.SL_MESSAGE = Sqlexception.Message;
                    ListetransactionTontine.Add(clsTransactiontontine);

                }
                catch (Exception Exception)
                {
                    // General failures, including an out-of-range index on an empty validation
                    // result, are reported in the same way with their message.
                    clsTransactiontontine.SL_RESULTAT = "FALSE";
                    clsTransactiontontine.SL_MESSAGE = Exception.Message;
                    ListetransactionTontine.Add(clsTransactiontontine);
                }

                finally
                {
                    //Validation des transaction
                    if (ListetransactionTontine[0].SL_RESULTAT == "FALSE") clsObjetRetour.SetValue(false);
                    // The check just above needs item 0 to exist. A FALSE there calls
                    // SetValue(false) before OR_BOOLEEN is negated and handed to
                    // pvgTerminerTransaction.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);



                }

                // Either the transfer rows from the BLL or a single FALSE status item.
                return ListetransactionTontine;



            }


        }

        //-------------------------------Méthode pour le réseau-----------------
        /// <summary>
        /// Méthode retournant la liste du réseau
        /// </summary>
        /// <param name="NOMBRELIGNE"></param>
        /// <param name="CL_ADRESSEGEOGRAPHIQUE"></param>
        /// <param name="SL_LOGIN"></param>
        /// <param name="SL_MOTDEPASSE"></param>
        /// <param name="SL_CLESESSION"></param>
        /// <param name="SL_VERSIONAPK"></param>
        /// <param name="LG_CODELANGUE"></param>
        /// <param name="OS_MACADRESSE"></param>
        /// <returns>Le réseau</returns>
        public List<clsReseau> pvgReseau(string DATEJOURNEE, string NOMBRELIGNE, string CL_ADRESSEGEOGRAPHIQUE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            //Mettre la variable du statut de la transaction à faux

            //Instance de l'objet de retour
            clsObjetRetour clsObjetRetour = new clsObjetRetour();

            //Creation de l'instance de l'objet de l'envoi
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();

            // The reply list: replaced by the BLL result on success, or given the single status
            // item below on any rejection or caught exception.
            var clsTotalmiccomptewebReseaux = new List<clsReseau>();
            // One status carrier shared by every rejection and error path; each path adds it once
            // before returning.
            clsReseau clsTotalmiccomptewebReseau = new clsReseau();
            // Holds the message or validation results; item 0 drives each rejection.
            var ListeclsMiccomptewebResultats = new List<clsMiccomptewebResultat>();


            //initialiser les nulls si la variable est null
            if (String.IsNullOrEmpty(CL_ADRESSEGEOGRAPHIQUE)) CL_ADRESSEGEOGRAPHIQUE = "";

            //Test si la langue est vide
            if (String.IsNullOrEmpty(LG_CODELANGUE))
            {
                //Appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // The network listing starts with the same language, MAC and version checks as the
                // two tontine listings and uses the same codes for them.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                clsTotalmiccomptewebReseau.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTotalmiccomptewebReseau.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTotalmiccomptewebReseau.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                clsTotalmiccomptewebReseaux.Add(clsTotalmiccomptewebReseau);

                return clsTotalmiccomptewebReseaux;

            }

            else if (String.IsNullOrEmpty(OS_MACADRESSE))
            {

                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // An empty MAC address is refused here; the licence step later is keyed on it.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsTotalmiccomptewebReseau.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTotalmiccomptewebReseau.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTotalmiccomptewebReseau.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                clsTotalmiccomptewebReseaux.Add(clsTotalmiccomptewebReseau);

                return clsTotalmiccomptewebReseaux;
            }

            else if (String.IsNullOrEmpty(SL_VERSIONAPK))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // An empty APK version is refused; a present one goes to the session validation.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                clsTotalmiccomptewebReseau.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTotalmiccomptewebReseau.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTotalmiccomptewebReseau.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                clsTotalmiccomptewebReseaux.Add(clsTotalmiccomptewebReseau);

                return clsTotalmiccomptewebReseaux;
            }


            else if (clsChaineCaractere.ClasseChaineCaractere.isLetter(NOMBRELIGNE))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // NOMBRELIGNE is tested with clsChaineCaractere.ClasseChaineCaractere.isLetter
                // before emptiness. A value that test accepts, an empty value and "0" all yield
                // MSB0007, so the client cannot tell these three cases apart.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0007", "01");
                clsTotalmiccomptewebReseau.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTotalmiccomptewebReseau.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTotalmiccomptewebReseau.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                clsTotalmiccomptewebReseaux.Add(clsTotalmiccomptewebReseau);

                return clsTotalmiccomptewebReseaux;
            }

            else if (String.IsNullOrEmpty(NOMBRELIGNE))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // An empty count reaches this branch only if the letter test did not already take
                // it; either way the same code comes back.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0007", "01");
                clsTotalmiccomptewebReseau.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTotalmiccomptewebReseau.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTotalmiccomptewebReseau.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                clsTotalmiccomptewebReseaux.Add(clsTotalmiccomptewebReseau);

                return clsTotalmiccomptewebReseaux;
            }

            else if (NOMBRELIGNE == "0")
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // The test is on the raw string, so "00" does not match here; if it also passes
                // the letter test, it later parses to 0.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0007", "01");
                clsTotalmiccomptewebReseau.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTotalmiccomptewebReseau.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTotalmiccomptewebReseau.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                clsTotalmiccomptewebReseaux.Add(clsTotalmiccomptewebReseau);

                return clsTotalmiccomptewebReseaux;
            }

            else if (String.IsNullOrEmpty(SL_LOGIN))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // For this listing the credential checks follow the line-count checks, and there
                // is no date or report-type check.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                clsTotalmiccomptewebReseau.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTotalmiccomptewebReseau.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTotalmiccomptewebReseau.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                clsTotalmiccomptewebReseaux.Add(clsTotalmiccomptewebReseau);

                return clsTotalmiccomptewebReseaux;
            }

            else if (String.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // Password missing. Login, password and session key are forwarded both to the
                // session validation and to the network query itself.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                clsTotalmiccomptewebReseau.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTotalmiccomptewebReseau.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTotalmiccomptewebReseau.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                clsTotalmiccomptewebReseaux.Add(clsTotalmiccomptewebReseau);

                return clsTotalmiccomptewebReseaux;
            }

            else if (String.IsNullOrEmpty(SL_CLESESSION))
            {
                //appel à la BLL
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //initialisation de la cle cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                // Session key missing; this is the last check before the transaction path.
                ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                clsTotalmiccomptewebReseau.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTotalmiccomptewebReseau.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                clsTotalmiccomptewebReseau.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                clsTotalmiccomptewebReseaux.Add(clsTotalmiccomptewebReseau);

                return clsTotalmiccomptewebReseaux;
            }
            else
            {
                // Unlike the tontine listings, the finally block here does not inspect the reply
                // before calling pvgTerminerTransaction. The value it passes depends only on
                // clsObjetRetour, which this method does not change, whatever the outcome.
                try
                {
                    //Lecture de la cle de cryptage
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];

                    //Lecture de l'utlisateur
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    //Initialisation de l'instance de clsDonnee
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                    //Initialisation de l'utilisateur
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

                    //-Validation de la cle de session--ÉTAPE 1 ************************************************

                    //Initialisation de la connexion à la BD
                    clsDonnee.pvgDemarrerTransaction();

                    //initialisation du modèle d'appel
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                    // Session validation here passes "01" where the tontine listings pass "03". An
                    // exact "FALSE" on item 0 stops before the licence check.
                    ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "01");
                    if (ListeclsMiccomptewebResultats[0].SL_RESULTAT == "FALSE")
                    {
                        clsTotalmiccomptewebReseau.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                        clsTotalmiccomptewebReseau.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                        clsTotalmiccomptewebReseau.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                        clsTotalmiccomptewebReseaux.Add(clsTotalmiccomptewebReseau);
                        // The finally block still runs after this return, ending the transaction
                        // started just above.
                        return clsTotalmiccomptewebReseaux;
                    }

                    /* Validation de la licence-ÉTAPE 2 ************************************* */
                    ListeclsMiccomptewebResultats = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "02");
                    // Licence check on the MAC address with "02", as in the tontine listings; only
                    // an exact "FALSE" stops here.
                    if (ListeclsMiccomptewebResultats[0].SL_RESULTAT == "FALSE")
                    {
                        clsTotalmiccomptewebReseau.SL_CODEMESSAGE = ListeclsMiccomptewebResultats[0].SL_CODEMESSAGE;
                        clsTotalmiccomptewebReseau.SL_RESULTAT = ListeclsMiccomptewebResultats[0].SL_RESULTAT;
                        clsTotalmiccomptewebReseau.SL_MESSAGE = ListeclsMiccomptewebResultats[0].SL_MESSAGE;
                        clsTotalmiccomptewebReseaux.Add(clsTotalmiccomptewebReseau);
                        // This return also passes through the finally block before the single
                        // status item reaches the caller.
                        return clsTotalmiccomptewebReseaux;
                    }

                    // NOMBRELIGNE is converted only here, inside the try, so "12" becomes 12. A
                    // value that passed the checks above but is not a valid int makes int.Parse
                    // throw, and the general catch reports it. CL_ADRESSEGEOGRAPHIQUE arrives as
                    // "" rather than null because of the normalisation at the top.
                    clsTotalmiccomptewebReseaux = clsTontinewebWSBLL.pvgReseau(clsDonnee, int.Parse(NOMBRELIGNE), CL_ADRESSEGEOGRAPHIQUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION);

                }
                catch (System.Data.SqlClient.SqlException Sqlexception)
                {
                    // No item has been added when this handler runs, so the error item is the only
                    // entry. SL_CODEMESSAGE keeps its initial value.
                    clsTotalmiccomptewebReseau.SL_RESULTAT = "FALSE";
                    clsTotalmiccomptewebReseau.SL_MESSAGE = Sqlexception.Message;
                    clsTotalmiccomptewebReseaux.Add(clsTotalmiccomptewebReseau);

                }
                catch (Exception Exception)
                {
                    // Also takes FormatException or OverflowException from int.Parse, returning
                    // the exception message in SL_MESSAGE with a "FALSE" result.
                    clsTotalmiccomptewebReseau.SL_RESULTAT = "FALSE";
                    clsTotalmiccomptewebReseau.SL_MESSAGE = Exception.Message;
                    clsTotalmiccomptewebReseaux.Add(clsTotalmiccomptewebReseau);
                }

                finally
                {
                    //Validation des transaction
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);



                }

                // Returns the BLL network rows on success, or the single FALSE item after a caught
                // exception.
                return clsTotalmiccomptewebReseaux;
            }
        }
    }
}
