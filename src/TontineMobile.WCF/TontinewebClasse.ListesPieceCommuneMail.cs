/*
 * Serves four lookup lists to a mobile client, as lists of clsPieceidentite, clsTontinemise,
 * clsActivite and clsCommune, and adds two helpers, one that sends mail and one that tests
 * internet access. Each list method checks its request fields in a fixed order: language, MAC
 * address, APK version, login, password, then session key. The first empty field gets a
 * single-item list holding a message that pvgMobileSystemeException looks up by code and language.
 * When all fields are present, the method loads two configuration settings into the class-level
 * clsDonnee and opens a transaction. It then validates the licence (identity-document and
 * clsTontinemise lists only) and the session through clsTontinewebWSBLL before fetching the list,
 * and its finally block closes the transaction on every path that entered the try. Failures come
 * back in the same list type, as one item whose SL_RESULTAT is "FALSE".
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using TontineMobile.BOJ;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        /// 1)Consulter les pièces d'identité
        /// </summary>
        public List<clsPieceidentite> pvgChargerDansDataSetPourComboPieceidentite(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE,
           string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            // clsObjetRetour holds the success flag that the finally block reads. loc_Objet is the
            // single item every early-exit branch fills and returns. loc_lisResult holds each
            // validation call's answer, and its first entry is copied into loc_Objet when a check
            // fails.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            List<clsPieceidentite> loc_Resultat = new List<clsPieceidentite>();
            clsPieceidentite loc_Objet = new clsPieceidentite();
            List<clsMiccomptewebResultat> loc_lisResult = new List<clsMiccomptewebResultat>();
            // The language code is checked first, yet it is still passed on, null or empty, to
            // pvgMobileSystemeException together with the message code for this case. The order of
            // the checks below decides which message the client sees when several fields are
            // missing: with both login and password empty, only the login message comes back.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL locTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = locTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                // Only index 0 of the answer is read, so the lookup must return at least one
                // entry. Its code, result flag and text are copied so the client reads errors from
                // the same fields it reads on success.
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                //Entrez Votre OS_MACADRESSE qui vous a était transmise
                clsTontinewebWSBLL locTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = locTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }
                // An empty APK version is rejected before any credential check; the version is
                // also one of the inputs to session validation further down.
                if (string.IsNullOrEmpty(SL_VERSIONAPK))
            { //Version de l'APK invalide ###0202###
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }

            // Login, password and session key are checked one at a time in that order, each with
            // its own message code.
            if (string.IsNullOrEmpty(SL_LOGIN))
            {//1)SL_LOGIN=### Bonjour veuillez vous connecter ### }
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }

            if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {//2)SL_MOTDEPASSE=### Bonjour veuillez vous rentrez votre mot de passe  ### }
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }

            // This is the last field check; once it passes, all six checked string inputs are
            // non-empty before the database is touched.
            if (string.IsNullOrEmpty(SL_CLESESSION))
            {//3)SL_CLESESSION=### Bonjour veuillez resaisir votre identifiant ou mot de passe ###
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }
            else
            {
                // Everything from here runs between pvgDemarrerTransaction and the finally block,
                // so the early returns inside the try still end the transaction.
                try
                {
                    // Both settings are read on every call and copied into clsDonnee as its
                    // encryption key and user before the transaction starts. A key missing from
                    // the configuration yields null here.
                    clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                    // The transaction has to be open before the licence and session lookups below,
                    // which run against the same clsDonnee.
                    clsDonnee.pvgDemarrerTransaction();
                    //Validation de la Licence
                    loc_lisResult = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "02");
                    // A "FALSE" result (an exact, case-sensitive string match) returns the licence
                    // message without loading any data. Any other value, including null, lets the
                    // call go on to session validation.
                    if (loc_lisResult[0].SL_RESULTAT == "FALSE")
                    {
                        loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                        loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                        loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                        loc_Resultat.Add(loc_Objet);
                        return loc_Resultat;
                    }
                    TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    // Session validation receives login, password, session key and APK version
                    // together, and runs only after the licence check did not fail.
                    loc_lisResult = LocTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    if (loc_lisResult[0].SL_RESULTAT == "FALSE")
                    {
                        loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                        loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                        loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                        loc_Resultat.Add(loc_Objet);
                        return loc_Resultat;
                    }
                    // On success, the list from the static loader replaces loc_Resultat entirely,
                    // so loc_Objet is never added.
                    loc_Resultat = clsTontinewebWSBLL.pvgChargerDansDataSetPourComboPieceidentite(clsDonnee, LG_CODELANGUE);
                }
                catch (System.Data.SqlClient.SqlException e)
                {
                    // SQL errors and all other exceptions are handled alike. Failure is recorded
                    // in clsObjetRetour before finally reads it, and any partial result is
                    // replaced by one item carrying the exception text.
                    clsObjetRetour.SetValueMessage(false, e.Message);
                    loc_Resultat = new List<clsPieceidentite> { new clsPieceidentite { SL_RESULTAT = "FALSE", SL_MESSAGE = e.Message } };
                }
                catch (System.Exception e)
                {
                    clsObjetRetour.SetValueMessage(false, e.Message);
                    loc_Resultat = new List<clsPieceidentite> { new clsPieceidentite { SL_RESULTAT = "FALSE", SL_MESSAGE = e.Message } };
                }
                finally
                {
                    // pvgTerminerTransaction receives the negated OR_BOOLEEN, so its argument
                    // follows the flag recorded by the catch blocks or left as set on the success
                    // path.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }
                // Reached after the try completes or a catch replaces the result; the early
                // returns inside the try leave before this line, once finally has run.
                return loc_Resultat;
            }
        }
        /// <summary>
        /// 1)Consulter l'historique des mise
        /// </summary>
        public List<clsTontinemise> pvgChargerDansDataSetPourComboMise(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE,
          string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            // Follows the same request pipeline as the identity-document list but returns
            // clsTontinemise items; each early-exit branch fills one clsTontinemise with the
            // message fields.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            List<clsTontinemise> loc_Resultat = new List<clsTontinemise>();
            clsTontinemise loc_Objet = new clsTontinemise();
            List<clsMiccomptewebResultat> loc_lisResult = new List<clsMiccomptewebResultat>();
            // With no language code, the message lookup for this case is still asked for in that
            // missing language.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL locTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = locTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                //Entrez Votre OS_MACADRESSE qui vous a était transmise
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }
            // A request with a version but an empty login falls through to the next check. A
            // request missing both version and login gets only the version message, because this
            // check comes first.
            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            { //Version de l'APK invalide LG_CODEMESSAGE=1
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }

            if (string.IsNullOrEmpty(SL_LOGIN))
            {//1)SL_LOGIN=### Bonjour veuillez vous connecter ### }
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }

            // For example, a request with a login but no password gets the answer for code
            // MSB0004, and the session key is never examined.
            if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {//2)SL_MOTDEPASSE=### Bonjour veuillez vous rentrez votre mot de passe  ### }
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }

            // This is the final field check; its else branch holds all database work for this
            // method.
            if (string.IsNullOrEmpty(SL_CLESESSION))
            {//3)SL_CLESESSION=### Bonjour veuillez resaisir votre identifiant ou mot de passe ###
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }
            else
            {
                try
                {
                    // Configuration values are loaded only on this path; the early branches above
                    // set vogCleCryptage from an OE_D that has not been read from configuration.
                    clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                    // Opens the transaction that the finally block below closes, including when
                    // the licence or session check returns early.
                    clsDonnee.pvgDemarrerTransaction();
                    //Validation de la Licence
                    loc_lisResult = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "02");
                    // If the licence check fails, the session is never validated and the list is
                    // never loaded.
                    if (loc_lisResult[0].SL_RESULTAT == "FALSE")
                    {
                        loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                        loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                        loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                        loc_Resultat.Add(loc_Objet);
                        return loc_Resultat;
                    }
                    TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    // Runs only after the licence check passed, on a fresh clsTontinewebWSBLL
                    // instance, while the licence check and the loader are static calls.
                    loc_lisResult = LocTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    if (loc_lisResult[0].SL_RESULTAT == "FALSE")
                    {
                        loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                        loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                        loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                        loc_Resultat.Add(loc_Objet);
                        return loc_Resultat;
                    }
                    // Reached only when neither the licence nor the session answer was "FALSE";
                    // the loader receives clsDonnee and the language code.
                    loc_Resultat = clsTontinewebWSBLL.pvgChargerDansDataSetPourComboMise(clsDonnee, LG_CODELANGUE);
                }
                catch (System.Data.SqlClient.SqlException e)
                {
                    // The database error text goes back to the client in SL_MESSAGE, with
                    // SL_RESULTAT set to "FALSE".
                    clsObjetRetour.SetValueMessage(false, e.Message);
                    loc_Resultat = new List<clsTontinemise> { new clsTontinemise { SL_RESULTAT = "FALSE", SL_MESSAGE = e.Message } };
                }
                catch (System.Exception e)
                {
                    clsObjetRetour.SetValueMessage(false, e.Message);
                    loc_Resultat = new List<clsTontinemise> { new clsTontinemise { SL_RESULTAT = "FALSE", SL_MESSAGE = e.Message } };
                }
                finally
                {
                    // Runs on every exit from the try, including the two early returns, so the
                    // transaction started above is always ended.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }
            }
            // Returns either the loaded list or the single failure item built in a catch.
            return loc_Resultat;
        }
        #region fonction  envoyer un mail
        /// <summary>
        /// Sends one message from the given account through the Gmail SMTP server, attaching up to
        /// three files given by full path. Every exception, whether from building the message,
        /// reading an attachment or sending, is caught and discarded. The method returns normally
        /// whether or not anything was sent, and the caller gets no result.
        /// </summary>
        public void sendmail(string pvgTitre, string vppMessage, string vppMailExpediteur
       , string vppMotDePasseExpediteur, string vppMailRecepteur, string vppCheminCompletFichierEnvoyer1,
       string vppCheminCompletFichierEnvoyer2, string vppCheminCompletFichierEnvoyer3)
        {
            try
            {
                System.Net.Mail.MailMessage vplocEmail = null;
                // The constructor takes the sender and recipient addresses; a null or malformed
                // address throws here, and the outer catch ends the method.
                vplocEmail = new System.Net.Mail.MailMessage(vppMailExpediteur, vppMailRecepteur);
                if (vplocEmail != null)
                {
                    vplocEmail.Subject = pvgTitre;
                    vplocEmail.Body = vppMessage;
                }
                // A slot is skipped only when it is exactly the empty string. A null path reaches
                // the Attachment constructor, whose exception lands in the outer catch, so then no
                // mail is sent at all.
                if (vppCheminCompletFichierEnvoyer1 != "") vplocEmail.Attachments.Add(new System.Net.Mail.Attachment(vppCheminCompletFichierEnvoyer1));
                if (vppCheminCompletFichierEnvoyer2 != "") vplocEmail.Attachments.Add(new System.Net.Mail.Attachment(vppCheminCompletFichierEnvoyer2));
                if (vppCheminCompletFichierEnvoyer3 != "") vplocEmail.Attachments.Add(new System.Net.Mail.Attachment(vppCheminCompletFichierEnvoyer3));
                // Host and port are fixed. With EnableSsl set below, the client upgrades the
                // connection with STARTTLS on this port.
                System.Net.Mail.SmtpClient SmtpClient = new System.Net.Mail.SmtpClient("smtp.gmail.com", 587);
                if (vppMailExpediteur != null)
                {
                    // The sender's own address and password serve as the SMTP login, with an empty
                    // domain.
                    SmtpClient.Credentials = new System.Net.NetworkCredential(vppMailExpediteur, vppMotDePasseExpediteur, "");
                    SmtpClient.EnableSsl = true;
                    // Send errors are caught here and ignored, so an authentication or network
                    // failure looks the same to the caller as success.
                    try { SmtpClient.Send(vplocEmail); }
                    catch (Exception) { }

                }
            }
            catch (Exception) { }

        }
        /// <summary>
        /// Reports whether a fixed public web address can be opened: a successful OpenRead returns
        /// true, and any exception returns false. The using statements dispose of the response
        /// stream and the WebClient before the value leaves the method. The call blocks for as long
        /// as the request takes.
        /// </summary>
        public static bool CheckForInternetConnection()
        {
            try
            {
                using (var client = new WebClient())
                using (client.OpenRead("http://www.google.com"))
                    return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 1)Consulter le Activité
        /// </summary>
        public List<clsActivite> pvgChargerDansDataSetPourComboActivite(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE,
           string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            // Returns clsActivite items. The input checks match the other list methods, but inside
            // the transaction only the session is validated, with no licence check, and the loader
            // runs on the same clsTontinewebWSBLL instance that validated the session.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            List<clsActivite> loc_Resultat = new List<clsActivite>();
            clsActivite loc_Objet = new clsActivite();
            List<clsMiccomptewebResultat> loc_lisResult = new List<clsMiccomptewebResultat>();
            // A missing language code is answered first, before the MAC address or any credential
            // is looked at.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL locTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = locTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                //Entrez Votre OS_MACADRESSE qui vous a était transmise
                TontineMobile.WSBLL.clsTontinewebWSBLL locTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = locTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }
            // The version check comes before the credential checks, so an outdated or empty client
            // version is reported even when the login is also missing.
            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            { //Version de l'APK invalide ###0202###
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }


            // Each missing credential maps to its own message code: login, then password, then
            // session key.
            if (string.IsNullOrEmpty(SL_LOGIN))
            {//1)SL_LOGIN=### Bonjour veuillez vous connecter ### }
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }

            if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {//2)SL_MOTDEPASSE=### Bonjour veuillez vous rentrez votre mot de passe  ### }
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }

            if (string.IsNullOrEmpty(SL_CLESESSION))
            {//3)SL_CLESESSION=### Bonjour veuillez resaisir votre identifiant ou mot de passe ###
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }
            else
            {
                // Unlike the identity-document and clsTontinemise lists, this transaction goes
                // straight from opening to session validation; OS_MACADRESSE is only checked for
                // being non-empty.
                try
                {
                    clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                    // Opens the transaction before any lookup, so the session check and the list
                    // load share it.
                    clsDonnee.pvgDemarrerTransaction();
                    TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    // A "FALSE" session answer returns its message as the single list item, and
                    // finally still ends the transaction.
                    loc_lisResult = LocTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    if (loc_lisResult[0].SL_RESULTAT == "FALSE")
                    {
                        loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                        loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                        loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                        loc_Resultat.Add(loc_Objet);
                        return loc_Resultat;
                    }
                    // The instance loader returns the full clsActivite list for the given
                    // language, replacing loc_Resultat.
                    loc_Resultat = LocTontinewebWSBLL.pvgChargerDansDataSetPourComboActivite(clsDonnee, LG_CODELANGUE);
                }
                catch (System.Data.SqlClient.SqlException e)
                {
                    // Either catch records failure before finally runs and returns one clsActivite
                    // carrying the exception text.
                    clsObjetRetour.SetValueMessage(false, e.Message);
                    loc_Resultat = new List<clsActivite> { new clsActivite { SL_RESULTAT = "FALSE", SL_MESSAGE = e.Message } };
                }
                catch (System.Exception e)
                {
                    clsObjetRetour.SetValueMessage(false, e.Message);
                    loc_Resultat = new List<clsActivite> { new clsActivite { SL_RESULTAT = "FALSE", SL_MESSAGE = e.Message } };
                }
                finally
                {
                    // Closes the transaction opened above, on success, on exception and on the
                    // early return after session validation.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }
            }
            return loc_Resultat;
        }
        /// <summary>
        /// 1)Consulter le Commune
        /// </summary>
        public List<clsCommune> pvgChargerDansDataSetPourComboCommune(string DATEJOURNEE, string VL_CODEVILLE, string SL_LOGIN, string SL_MOTDEPASSE,
           string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            // Returns clsCommune items for the town code VL_CODEVILLE. Like the activity list, it
            // validates only the session before loading, and it is the only method here that takes
            // an extra filter argument.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            List<clsCommune> loc_Resultat = new List<clsCommune>();
            clsCommune loc_Objet = new clsCommune();
            List<clsMiccomptewebResultat> loc_lisResult = new List<clsMiccomptewebResultat>();
            // A null town code becomes the empty string, so the loader never receives null; an
            // empty code stays empty, and what that returns is up to the loader.
            if (string.IsNullOrEmpty(VL_CODEVILLE)) VL_CODEVILLE = "";
            // The town code is never rejected; the six other fields go through the same ordered
            // checks as the other list methods.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL locTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = locTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                //Entrez Votre OS_MACADRESSE qui vous a était transmise
                TontineMobile.WSBLL.clsTontinewebWSBLL locTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = locTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }


            // The APK version must be present before login, password or session key are examined.
            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            { //Version de l'APK invalide ###0202###
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }

            if (string.IsNullOrEmpty(SL_LOGIN))
            {//1)SL_LOGIN=### Bonjour veuillez vous connecter ### }
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }

            if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {//2)SL_MOTDEPASSE=### Bonjour veuillez vous rentrez votre mot de passe  ### }
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }

            // Reaching the else branch means every checked field is non-empty; the town code may
            // still be empty.
            if (string.IsNullOrEmpty(SL_CLESESSION))
            {//3)SL_CLESESSION=### Bonjour veuillez resaisir votre identifiant ou mot de passe ###
                TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                loc_lisResult = LocTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                loc_Resultat.Add(loc_Objet);
                return loc_Resultat;
            }
            else
            {
                try
                {
                    // Loads the encryption key and user from configuration into clsDonnee before
                    // the transaction opens.
                    clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                    clsDonnee.pvgDemarrerTransaction();
                    TontineMobile.WSBLL.clsTontinewebWSBLL LocTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    // The session is the only check before loading; a "FALSE" answer ends the call
                    // with its message, and finally still runs.
                    loc_lisResult = LocTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    if (loc_lisResult[0].SL_RESULTAT == "FALSE")
                    {
                        loc_Objet.SL_CODEMESSAGE = loc_lisResult[0].SL_CODEMESSAGE;
                        loc_Objet.SL_RESULTAT = loc_lisResult[0].SL_RESULTAT;
                        loc_Objet.SL_MESSAGE = loc_lisResult[0].SL_MESSAGE;
                        loc_Resultat.Add(loc_Objet);
                        return loc_Resultat;
                    }
                    // The town code, normalized above, is forwarded together with the language to
                    // the instance loader.
                    loc_Resultat = LocTontinewebWSBLL.pvgChargerDansDataSetPourComboCommune(clsDonnee, LG_CODELANGUE, VL_CODEVILLE);
                }
                catch (System.Data.SqlClient.SqlException e)
                {
                    // Both catch blocks return a single clsCommune with SL_RESULTAT "FALSE" and
                    // the exception text, after recording the failure for the finally block.
                    clsObjetRetour.SetValueMessage(false, e.Message);
                    loc_Resultat = new List<clsCommune> { new clsCommune { SL_RESULTAT = "FALSE", SL_MESSAGE = e.Message } };
                }
                catch (System.Exception e)
                {
                    clsObjetRetour.SetValueMessage(false, e.Message);
                    loc_Resultat = new List<clsCommune> { new clsCommune { SL_RESULTAT = "FALSE", SL_MESSAGE = e.Message } };
                }
                finally
                {
                    // Ends the transaction using the negated success flag, on every path that
                    // entered the try.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }
            }
                // Returns the loaded clsCommune list or the failure item from a catch block.
                return loc_Resultat;
        }
    }
}
