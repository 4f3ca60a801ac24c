/*
 * Exposes the mobile service's client check, login and logout entry points, each taking plain
 * string arguments and returning one result object. Every method checks its arguments in a fixed
 * order and, at the first empty one, returns a single error object whose code, result flag and
 * text come from pvgMobileSystemeException for a message code such as MSB0241. When all arguments
 * are present, the method loads OE_D and OE_X from AppSettings into the shared clsDonnee property,
 * starts a transaction, calls the business layer and ends the transaction in a finally block.
 * Login adds APK version and licence checks before the credential check and, on success, may
 * notify the client by SMS and by email. Caught exceptions become an entry with SL_RESULTAT
 * "FALSE" and the exception text, and every method returns the first element of its result list.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using TontineMobile.BOJ;
using TontineMobile.WCF.Controllers;
using System.Configuration;
using System.Windows.Forms;
using System.Net.Mail;
using System.Security.Cryptography;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using System.Data;



namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        #region Les Propriétés

        /// <summary>
        /// Business-layer instance used by the main path of pvgVerificationClient and of
        /// pvgUserLoginDeconnection; the validation branches and the login path declare a local of
        /// the same name, which hides this field inside those blocks.
        /// </summary>
        private clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
        /// <summary>
        /// Data-access context shared by all methods of this instance: each call writes its
        /// encryption key and user into it, then starts and ends its transaction through it, so
        /// values set by one call stay in place until the next call overwrites them.
        /// </summary>
        public clsDonnee clsDonnee { get; set; } = new clsDonnee();

        //classe pour enregistrer les LOG
        LogController Logger = new LogController();
        #endregion


        #region Verification du Client

        //------------------------------------------------------------------------------
        //Verification du Client
        //------------------------------------------------------------------------------
        public clsClient pvgVerificationClient(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string OP_CODEOPERATEUR, string LG_CODELANGUE, string SL_LOGIN, string SL_MOTPASSE, string TYPEOPERATEUR, string OS_MACADRESSE)
        {
            //objet retour de pvgControle 
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            //Controle de remplissage
            List<clsMiccomptewebResultat> OJC = new List<clsMiccomptewebResultat>();
            //Erreur
            Boolean BG_ERREUR = false;

            // Created empty; OE_D and OE_X are read from AppSettings only in the final branch, so
            // in the validation branches vogCleCryptage receives whatever this fresh object holds.
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            //envoi type employé ou client AJOUTEE LE 11/06 2021
            string TYPEEMPLOYECLIENT = TYPEOPERATEUR;
            // TYPEEMPLOYECLIENT, not TYPEOPERATEUR, is the value passed to the business-layer
            // verification; an empty or null type is replaced by "02" here.
            if (string.IsNullOrEmpty(TYPEEMPLOYECLIENT)) TYPEEMPLOYECLIENT = "02";



            //Verification de Remplissage *******************************************************-

            List<clsClient> ObjListeRetour = new List<clsClient>();



            //Langue
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                //Controle d'ereur
                clsClient clsEntityException = new clsClient();
                // Each validation branch builds its own business-layer object and uses it only to
                // fetch the localized error for its message code.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                //Message d'erreur  
                OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                // Only the first row returned by pvgMobileSystemeException is read; its code,
                // result flag and text are copied onto a clsClient so the caller gets the error in
                // the same type as a normal result.
                clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                ObjListeRetour.Add(clsEntityException);
                // Returning here skips every later check, so missing arguments are reported one at
                // a time in the order language, MAC address, client code, login, password,
                // operator type.
                return ObjListeRetour[0];
            }

            //Adresse MAC obligatoire *******************************************************-

            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                //Controle d'ereur
                clsClient clsEntityException = new clsClient();
                // A missing MAC address is rejected before the client code, login or password is
                // looked at.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                //Message d'erreur  
                OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                ObjListeRetour.Add(clsEntityException);
                return ObjListeRetour[0];
            }


            else if (string.IsNullOrEmpty(CL_CODECLIENT))
            {
                //Controle d'ereur
                clsClient clsEntityException = new clsClient();
                // A missing client code reuses the MSB0241 lookup only for its code and result
                // flag; the text is replaced below.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                //Message d'erreur  
                OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                // Fixed French text overrides the looked-up message, so this branch answers in
                // French whatever LG_CODELANGUE asks for.
                clsEntityException.SL_MESSAGE = "Le client doit être renseigné !!!";
                ObjListeRetour.Add(clsEntityException);
                return ObjListeRetour[0];
            }
            //Formatage codeclient
            else
            {
                // All-digit client codes are left-padded with zeros to at least eight digits:
                // "123" becomes 123.0 and then "00000123"; "123456789" stays unchanged because the
                // format only pads; a code such as "AB12" fails isDigit and passes through as
                // given.
                if (clsChaineCaractere.ClasseChaineCaractere.isDigit(CL_CODECLIENT))
                    CL_CODECLIENT = String.Format("{0:00000000}", double.Parse(CL_CODECLIENT));
                // Login, password and operator type are checked only after the client code is
                // present and possibly reformatted.
                if (string.IsNullOrEmpty(SL_LOGIN))
                {
                    //Controle d'ereur
                    clsClient clsEntityException = new clsClient();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    //Message d'erreur  
                    OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                    clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                    clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                    clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                    ObjListeRetour.Add(clsEntityException);
                    return ObjListeRetour[0];
                }
                else if (string.IsNullOrEmpty(SL_MOTPASSE))
                {
                    //Controle d'ereur
                    clsClient clsEntityException = new clsClient();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    //Message d'erreur  
                    OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                    clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                    clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                    clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                    ObjListeRetour.Add(clsEntityException);
                    return ObjListeRetour[0];
                }
                else if (string.IsNullOrEmpty(TYPEOPERATEUR))
                {
                    //Controle d'ereur
                    clsClient clsEntityException = new clsClient();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    //Message d'erreur  
                    OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0236", "01");
                    clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                    clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                    clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                    ObjListeRetour.Add(clsEntityException);
                    return ObjListeRetour[0];
                }

                else
                {
                    // Only this branch touches the database; none of the validation branches above
                    // starts a transaction.
                    try
                    {
                        // Key and user are read from the application's AppSettings at every call
                        // rather than kept between calls.
                        clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
                        clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                        // Both values are written into clsDonnee before pvgDemarrerTransaction, so
                        // the transaction starts with this call's key and user in place.
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                        // Opens the transaction that the finally block below closes on every exit
                        // from this try, including after an exception.
                        clsDonnee.pvgDemarrerTransaction();

                        //Verification du client
                        ObjListeRetour = clsTontinewebWSBLL.pvgVerificationClient(clsDonnee, AG_CODEAGENCE, CL_CODECLIENT, OP_CODEOPERATEUR, LG_CODELANGUE, TYPEEMPLOYECLIENT);

                    }

                    catch (SqlException Se)
                    {
                        // If anything in the try throws, ObjListeRetour is still the empty list
                        // created at the start, so this Add puts the error at index 0 and it is
                        // the entry returned.
                        clsClient clsEntityException = new clsClient();
                        clsEntityException.SL_RESULTAT = "FALSE";
                        clsEntityException.SL_MESSAGE = Se.Message;
                        ObjListeRetour.Add(clsEntityException);
                        BG_ERREUR = true;
                    }
                    catch (Exception E)
                    {
                        //Objet de retour
                        clsClient clsEntityException = new clsClient();
                        // Non-SQL failures are reported the same way, with the exception text as
                        // SL_MESSAGE and no message code.
                        clsEntityException.SL_RESULTAT = "FALSE";
                        clsEntityException.SL_MESSAGE = E.Message;
                        ObjListeRetour.Add(clsEntityException);
                        BG_ERREUR = true;
                    }
                    finally
                    {
                        // The argument is the negation of OR_BOOLEEN on the clsObjetRetour created
                        // at the top, which nothing in this method changes.
                        clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                    }
                    // Returns either the first row produced by the business-layer verification or
                    // the error entry added by one of the catch blocks.
                    return ObjListeRetour[0];
                }
            }
        }
        #endregion

        #region Connexion a l'application mobile

        //------------------------------------------------------------------------------
        //Verification du login et du mot de passe
        //------------------------------------------------------------------------------
        public clsMiccomptewebUserLogin pvgUserLogin(string SL_LOGIN, string SL_MOTPASSE, string SL_VERSIONAPK, string TYPEOPERATEUR, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            //objet retour de pvgControle 
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            //Controle de remplissage
            List<clsMiccomptewebResultat> OJC = new List<clsMiccomptewebResultat>();
            //Erreur
            Boolean BG_ERREUR = false;

            // As in the client check, OE_D is not loaded yet, so the validation branches below use
            // the value of this fresh object.
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // Holds the error entry on early returns, or the rows from pvgChargerAPartirDataSet
            // once the credentials are checked.
            List<clsMiccomptewebUserLogin> ObjListeRetour = new List<clsMiccomptewebUserLogin>();

            // Checks run in the order language, MAC address, login, password, operator type; the
            // first empty one produces the only returned entry.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                //Controle d'ereur
                clsMiccomptewebUserLogin clsEntityException = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                //Message d'erreur  
                OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                ObjListeRetour.Add(clsEntityException);
                return ObjListeRetour[0];
            }
            //Adresse MAC obligatoire *******************************************************-

            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                //Controle d'ereur
                clsMiccomptewebUserLogin clsEntityException = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                //Message d'erreur  
                OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                ObjListeRetour.Add(clsEntityException);
                return ObjListeRetour[0];
            }
            else if (string.IsNullOrEmpty(SL_LOGIN))
            {
                //Controle d'ereur
                clsMiccomptewebUserLogin clsEntityException = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                //Message d'erreur  
                OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                ObjListeRetour.Add(clsEntityException);
                return ObjListeRetour[0];
            }
            else if (string.IsNullOrEmpty(SL_MOTPASSE))
            {
                //Controle d'ereur
                clsMiccomptewebUserLogin clsEntityException = new clsMiccomptewebUserLogin();
                // Same steps as the other branches, with the key assignment placed before the
                // business object is created; the order has no effect on the lookup call.
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Message d'erreur  
                OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                ObjListeRetour.Add(clsEntityException);
                return ObjListeRetour[0];
            }
            else if (string.IsNullOrEmpty(TYPEOPERATEUR))
            {
                //Controle d'ereur
                clsMiccomptewebUserLogin clsEntityException = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                //Message d'erreur  
                OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0236", "01");
                clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                ObjListeRetour.Add(clsEntityException);
                return ObjListeRetour[0];
            }
            else
            {
                // Everything from configuration loading to the notifications runs inside this try,
                // so any exception, even after a successful login, ends in the catch blocks below.
                try
                {
                    clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                    // Key and user are set before the transaction starts, as in the other entry
                    // points.
                    clsDonnee.pvgDemarrerTransaction();

                    //Controle d'ereur
                    clsMiccomptewebUserLogin clsEntityException = new clsMiccomptewebUserLogin();
                    // Local business object that hides the field for the rest of the try; it
                    // serves the session, licence, credential and agency calls below.
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    //Validation de la version APK
                    OJC = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, "", "", "", SL_VERSIONAPK, "02");
                    // A "FALSE" from the APK version check ends the login before the licence or
                    // credentials are looked at; returning from inside try still runs the finally
                    // block, so the transaction is ended.
                    if (OJC[0].SL_RESULTAT == "FALSE")
                    {
                        clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                        clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                        clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                        ObjListeRetour.Add(clsEntityException);
                        return ObjListeRetour[0];
                    }
                    else
                    {

                        //Validation de la licence
                        OJC = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "02");
                        // The licence is validated against the caller's MAC address with type
                        // "02"; a "FALSE" result stops the login the same way as a rejected APK
                        // version.
                        if (OJC[0].SL_RESULTAT == "FALSE")
                        {
                            clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                            clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                            clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                            ObjListeRetour.Add(clsEntityException);
                            return ObjListeRetour[0];
                        }

                        //Connexion
                        ObjListeRetour = clsTontinewebWSBLL.pvgChargerAPartirDataSet(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTPASSE, TYPEOPERATEUR);

                        //MODIFIER ICI LE 15/12/2021
                        //----DEBUT ENVOI DE SMS OU EMAIL

                        if (ObjListeRetour[0].SL_RESULTAT == "TRUE")
                        {
                            // SMS is sent only for a successful login whose client has a phone
                            // number and a non-zero SL_NOMBRECONNECTION; a row with 0 there gets
                            // no SMS and no email.
                            if (ObjListeRetour[0].CL_TELEPHONE != "" && ObjListeRetour[0].SL_NOMBRECONNECTION != 0)
                            {
                                clsSmsoutWSBLL clsSmsoutWSBLL = new clsSmsoutWSBLL();
                                clsParams ObjEntity = new clsParams();
                                // JT_DATEJOURNEETRAVAIL arrives as a string and is parsed with
                                // DateTime.Parse; a value that does not parse throws into the
                                // catch blocks even though the credentials were accepted.
                                ObjEntity = clsSmsoutWSBLL.pvgTraitementSmsSimple(clsDonnee, ObjListeRetour[0].AG_CODEAGENCE, ObjListeRetour[0].CL_TELEPHONE, ObjListeRetour[0].SL_MESSAGECLIENT, DateTime.Parse(ObjListeRetour[0].JT_DATEJOURNEETRAVAIL), "0", ObjListeRetour[0].SL_LIBELLE1, ObjListeRetour[0].SL_LIBELLE2);
                                //Message de SMS
                                ObjListeRetour[0].SL_RESULTATAPI = ObjEntity.SL_RESULTAT;
                                // The SMS outcome is kept in separate API fields so the caller can
                                // tell it apart from the login result.
                                ObjListeRetour[0].SL_MESSAGEAPI = ObjEntity.SL_MESSAGE;

                                // A failed SMS does not fail the login: SL_RESULTAT keeps its
                                // login value and the SMS text is appended after a space, so
                                // "Welcome" plus "Number invalid" gives "Welcome Number invalid".
                                if (ObjEntity.SL_RESULTAT == "FALSE")
                                    ObjListeRetour[0].SL_MESSAGE = ObjListeRetour[0].SL_MESSAGE + " " + ObjListeRetour[0].SL_MESSAGEAPI;
                            }
                            // Email is decided independently of the SMS outcome; a client with
                            // both a phone number and an email address gets both messages.
                            if (ObjListeRetour[0].CL_EMAIL != "" && ObjListeRetour[0].SL_NOMBRECONNECTION != 0)
                            {
                                //chargement de l'email et le mot de passe du l'email de l'institution
                                string AG_EMAIL = "";
                                string AG_EMAILMOTDEPASSE = "";
                                DataSet dsAgence = new DataSet();
                                // The agency code of the logged-in row is the only parameter
                                // passed to the agency load.
                                clsObjetEnvoi.OE_PARAM = new string[] {
                                    ObjListeRetour[0].AG_CODEAGENCE
                                };
                                dsAgence = clsTontinewebWSBLL.pvgChargerDansDataSetAgence(clsDonnee, clsObjetEnvoi);
                                // Only Tables[0] is read; with several rows the last row's values
                                // remain, and with no rows both sender values stay empty strings.
                                foreach (DataRow ObjLigneDataRow in dsAgence.Tables[0].Rows)
                                {
                                    AG_EMAIL = ObjLigneDataRow["AG_EMAIL"].ToString();
                                    AG_EMAILMOTDEPASSE = ObjLigneDataRow["AG_EMAILMOTDEPASSE"].ToString();
                                }

                                // Subject comes from SL_MESSAGEOBJET, while the body reuses
                                // SL_MESSAGECLIENT, the same text sent by SMS.
                                string SL_MESSAGEOBJETEMAIL = ObjListeRetour[0].SL_MESSAGEOBJET;
                                string SL_MESSAGEEMAIL = ObjListeRetour[0].SL_MESSAGECLIENT;
                                string FromMail = AG_EMAIL;
                                string FromMailPassword = AG_EMAILMOTDEPASSE;
                                string ToMail = ObjListeRetour[0].CL_EMAIL;
                                // No attachments are sent; the three attachment slots are passed
                                // as empty strings.
                                string PieceJointe1 = "";
                                string PieceJointe2 = "";
                                string PieceJointe3 = "";
                                // The sender address and password come from the agency row loaded
                                // above; if sendmail throws, control goes to the catch blocks and
                                // the login result is replaced as first entry.
                                sendmail(SL_MESSAGEOBJETEMAIL, SL_MESSAGEEMAIL, FromMail, FromMailPassword, ToMail, PieceJointe1, PieceJointe2, PieceJointe3);
                            }

                        }
                        //----FIN ENVOI DE SMS OU EMAIL
                    }
                }
                catch (SqlException Se)
                {
                    // A SQL failure can come from any step, including the agency load after a
                    // successful login.
                    clsMiccomptewebUserLogin clsEntityException = new clsMiccomptewebUserLogin();
                    clsEntityException.SL_RESULTAT = "FALSE";
                    clsEntityException.SL_MESSAGE = Se.Message;
                    // The error is also written to the log file under the method name, which only
                    // this method does among the three.
                    this.Logger.EcrireDansFichierLog("pvgUserLogin", Se.Message);
                    // Insert at index 0 rather than Add because the list may already hold the
                    // login row; if the SMS date parse fails after a good login, the error is
                    // placed first and is the entry returned.
                    ObjListeRetour.Insert(0, clsEntityException);
                    BG_ERREUR = true;
                }
                catch (Exception E)
                {
                    //Objet de retour
                    clsMiccomptewebUserLogin clsEntityException = new clsMiccomptewebUserLogin();
                    clsEntityException.SL_RESULTAT = "FALSE";
                    clsEntityException.SL_MESSAGE = E.Message;
                    // Non-SQL exceptions, such as a failed date parse or an indexing error on an
                    // empty result, are logged and returned the same way.
                    this.Logger.EcrireDansFichierLog("pvgUserLogin", E.Message);
                    ObjListeRetour.Insert(0, clsEntityException);
                    BG_ERREUR = true;
                }
                finally
                {
                    // BG_ERREUR is ORed in here, so any caught exception makes the flag passed to
                    // pvgTerminerTransaction true whatever OR_BOOLEEN holds.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN || BG_ERREUR);
                }

            }

            // On success this is the login row with the SMS result fields filled when a message
            // was sent; otherwise it is the error entry.
            return ObjListeRetour[0];
        }
        #endregion

        #region Deconnexion a l'application mobile
        //------------------------------------------------------------------------------
        //Procedure de deconnexion
        //------------------------------------------------------------------------------
        public clsMiccomptewebUserLogin pvgUserLoginDeconnection(string DATEJOURNEE, string SL_LOGIN, string SL_MOTPASSE, string TYPEOPERATEUR, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            //objet retour de pvgControle 
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            //Controle de remplissage
            List<clsMiccomptewebResultat> OJC = new List<clsMiccomptewebResultat>();
            //Erreur
            Boolean BG_ERREUR = false;

            // Only the OE_PARAM-free fields OE_D and OE_X are used by this method, and they are
            // loaded only in the final branch.
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // Receives the business-layer logout rows, or a single error entry from a validation
            // branch or the catch block.
            List<clsMiccomptewebUserLogin> ObjListeRetour = new List<clsMiccomptewebUserLogin>();

            //Langue
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                //Controle d'ereur
                clsMiccomptewebUserLogin clsEntityException = new clsMiccomptewebUserLogin();
                // Language, MAC address, login, password and operator type are checked in the same
                // order as for login, each branch with its own message code.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                //Message d'erreur  
                OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                ObjListeRetour.Add(clsEntityException);
                return ObjListeRetour[0];
            }
            //Adresse MAC obligatoire *******************************************************-

            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                //Controle d'ereur
                clsMiccomptewebUserLogin clsEntityException = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                //Message d'erreur  
                OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                ObjListeRetour.Add(clsEntityException);
                return ObjListeRetour[0];
            }
            else if (string.IsNullOrEmpty(SL_LOGIN))
            {
                //Controle d'ereur
                clsMiccomptewebUserLogin clsEntityException = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                //Message d'erreur  
                OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                ObjListeRetour.Add(clsEntityException);
                return ObjListeRetour[0];
            }
            else if (string.IsNullOrEmpty(SL_MOTPASSE))
            {
                //Controle d'ereur
                clsMiccomptewebUserLogin clsEntityException = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                //Message d'erreur  
                OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                ObjListeRetour.Add(clsEntityException);
                return ObjListeRetour[0];
            }
            else if (string.IsNullOrEmpty(TYPEOPERATEUR))
            {
                //Controle d'ereur
                clsMiccomptewebUserLogin clsEntityException = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                //Message d'erreur  
                OJC = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0236", "01");
                clsEntityException.SL_CODEMESSAGE = OJC[0].SL_CODEMESSAGE;
                clsEntityException.SL_RESULTAT = OJC[0].SL_RESULTAT;
                clsEntityException.SL_MESSAGE = OJC[0].SL_MESSAGE;
                ObjListeRetour.Add(clsEntityException);
                return ObjListeRetour[0];
            }
            else
            {
                // The database is reached only once every argument is present.
                try
                {
                    clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                    // Key and user are set before the transaction opens; the logout itself is
                    // delegated to the business layer with the language, login, password and
                    // operator type.
                    clsDonnee.pvgDemarrerTransaction();

                    //Deconnexion
                    ObjListeRetour = clsTontinewebWSBLL.pvgUserLoginDeconnection(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTPASSE, TYPEOPERATEUR);

                }
                catch (SqlException Se)
                {
                    // Only SqlException is caught here; any other exception leaves the method
                    // after the finally block has ended the transaction.
                    clsMiccomptewebUserLogin clsEntityException = new clsMiccomptewebUserLogin();
                    clsEntityException.SL_RESULTAT = "FALSE";
                    clsEntityException.SL_MESSAGE = Se.Message;
                    // The list is still empty when the business call throws, so Add places the
                    // error at index 0, where the return reads it.
                    ObjListeRetour.Add(clsEntityException);
                    BG_ERREUR = true;
                }
                finally
                {
                    // As in the client check, the flag is taken only from the clsObjetRetour
                    // created at the top, which this method leaves unchanged.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }
            }
            // Returns the first logout row from the business layer or the SQL error entry added by
            // the catch block.
            return ObjListeRetour[0];
        }
        #endregion
    }
}
