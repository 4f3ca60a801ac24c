/*
 * Two service entry points of TontinewebClasse handle credentials for mobile callers: one looks up
 * a client from a phone number or email address and sends the lookup's message by SMS or mail, the
 * other changes a login and password. Each first checks its string arguments in a fixed order and,
 * on the first blank or malformed one, returns an object carrying the localized message that
 * pvgMobileSystemeException gives for a code such as MSB0255. Past those checks, both open a
 * transaction on the shared clsDonnee, validate the session key and the device licence through
 * clsTontinewebWSBLL, then call the business layer. Results travel as SL_RESULTAT strings "TRUE"
 * or "FALSE". The finally block ends the transaction with a flag derived from element 0 of the
 * result list, so that list must hold an element on every path through try.
 */
namespace TontineMobile.WCF
{
    using System;
    using System.Collections.Generic;
    using TontineMobile.BOJ;
    using TontineMobile.WSBLL;
    using TontineMobile.WSTOOLS;

    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <param name="DATEJOURNEE">Date : Date du jour</param>
        /// <param name="CL_CONTACT">Chaîne de caractères : Contact mobile du client</param>
        /// <param name="CL_CODECLIENT">Chaîne de caractères : Code client  (Obligation mutuelle) </param>
        /// <param name="SL_VERSIONAPK">Chaîne de caractères : l'affectation de ce paramètre est manuelle et ce paramètre sera contrôlé par rapport à celui déjà existant dans la base</param>
        /// <param name="LG_CODELANGUE">Chaîne de caractères : 01 = Français , 02 = Anglais</param>
        /// <param name="OS_MACADRESSE">Chaîne de caractères : adresse MAC du telephone</param>
        /// <param name="TYPEOPERATION">Chaîne de caractères : 03 = client obligatoire  , 04 = Client déjà enregistré </param>
        public clsMiccomptewebmotpasseoublie pvgUserForgotPassword(string DATEJOURNEE, string CL_CONTACT, string CL_CODECLIENT, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE, string TYPEOPERATION)
        {
            // ObjetRetour carries the flag handed to pvgTerminerTransaction in the finally block;
            // ObjetEnvoi carries the two AppSettings values once the try block loads them.
            clsObjetRetour ObjetRetour = new clsObjetRetour();
            clsObjetEnvoi ObjetEnvoi = new clsObjetEnvoi();
            // The list holds the reply, and every exit path returns its element 0. Early exits add
            // the single object created on the next line, while the lookup near the end replaces
            // the whole list with the rows the business layer returns.
            List<clsMiccomptewebmotpasseoublie> clsMiccomptewebmotpasseoublieBOJ = new List<clsMiccomptewebmotpasseoublie>();
            clsMiccomptewebmotpasseoublie clsMiccomptewebmotpasseoublie = new clsMiccomptewebmotpasseoublie();
            List<clsMiccomptewebResultat> clsMiccomptewebResultatBOJ = new List<clsMiccomptewebResultat>();

            // A missing client code becomes "" so the lookup always gets a non-null string; for
            // example null and "" both reach pvgSelectDataSetUserForgotPassword as "". It is not
            // rejected, since only the language, MAC address, APK version, contact and operation
            // type are mandatory here.
            if (string.IsNullOrEmpty(CL_CODECLIENT))
                CL_CODECLIENT = "";


            // Checks run in a fixed order and stop at the first failure: language, MAC address,
            // APK version, contact (empty, space, dash), operation type (empty, not "03"/"04"),
            // then a slash in the contact. A call missing both language and MAC address therefore
            // reports only MSB0255. Each branch asks pvgMobileSystemeException for the message of
            // its code in LG_CODELANGUE and copies code, result and text from the first returned
            // row.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                // Here LG_CODELANGUE itself is blank, so the message lookup receives that blank
                // language value.
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");//MSB0255 La langue est obligatoire
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebmotpasseoublieBOJ.Add(clsMiccomptewebmotpasseoublie);
                return clsMiccomptewebmotpasseoublieBOJ[0];
            }

            // The MAC address is only tested for presence here; its value is next used by the
            // licence check inside the try block.
            if (string.IsNullOrEmpty(OS_MACADRESSE))
            {

                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");//MSB0241 L'adresse MAC est obligatoire.
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebmotpasseoublieBOJ.Add(clsMiccomptewebmotpasseoublie);
                return clsMiccomptewebmotpasseoublieBOJ[0];
            }

            // SL_VERSIONAPK is only required to be non-empty here; its value is next used by
            // pvgValidationdelaCledeSession.
            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");//MSB0001 La version du Package APK est obligatoire.
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebmotpasseoublieBOJ.Add(clsMiccomptewebmotpasseoublie);
                return clsMiccomptewebmotpasseoublieBOJ[0];
            }

            if (string.IsNullOrEmpty(CL_CONTACT))
            {
                clsMiccomptewebmotpasseoublie.CL_IDCLIENT = "";
                // RP_DATE and RP_HEURE both get the short-date text of 1 January 1900. Day and
                // month read the same in either order, so parsing "01/01/1900" does not depend on
                // the culture's field order, while the output format of ToShortDateString does.
                clsMiccomptewebmotpasseoublie.RP_DATE = DateTime.Parse("01/01/1900").ToShortDateString();
                clsMiccomptewebmotpasseoublie.RP_CODEVALIDATION = "";
                clsMiccomptewebmotpasseoublie.RP_HEURE = DateTime.Parse("01/01/1900").ToShortDateString();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0010", "01");//MSB0010 Le numéro de téléphone (mobile ou fixe) est obligatoire
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebmotpasseoublieBOJ.Add(clsMiccomptewebmotpasseoublie);
                return clsMiccomptewebmotpasseoublieBOJ[0];

            }

            // Replace returns a different string only when the character occurs, so this test
            // means "contains a space": "0712 3456" becomes "07123456", differs, and yields
            // MSB0011, while "07123456" comes back unchanged and passes.
            if (CL_CONTACT.Replace(" ", "") != CL_CONTACT)
            {
                clsMiccomptewebmotpasseoublie.CL_IDCLIENT = "";
                clsMiccomptewebmotpasseoublie.RP_DATE = DateTime.Parse("01/01/1900").ToShortDateString();
                clsMiccomptewebmotpasseoublie.RP_CODEVALIDATION = "";
                clsMiccomptewebmotpasseoublie.RP_HEURE = DateTime.Parse("01/01/1900").ToShortDateString();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0011", "01");//MSB0011 Le numéro de téléphone envoyé n'est pas valide, car il contient un ' ' dans ses Caractères.
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebmotpasseoublieBOJ.Add(clsMiccomptewebmotpasseoublie);
                return clsMiccomptewebmotpasseoublieBOJ[0];

            }

            // Same test for '-': "07-123456" becomes "07123456", differs, and yields MSB0012.
            if (CL_CONTACT.Replace("-", "") != CL_CONTACT)
            {
                clsMiccomptewebmotpasseoublie.CL_IDCLIENT = "";
                clsMiccomptewebmotpasseoublie.RP_DATE = DateTime.Parse("01/01/1900").ToShortDateString();
                clsMiccomptewebmotpasseoublie.RP_CODEVALIDATION = "";
                clsMiccomptewebmotpasseoublie.RP_HEURE = DateTime.Parse("01/01/1900").ToShortDateString();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0012", "01");//MSB0012	Le numéro de téléphone envoyé n'est pas valide, car il contient un '-' dans ses Caractères.
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebmotpasseoublieBOJ.Add(clsMiccomptewebmotpasseoublie);
                return clsMiccomptewebmotpasseoublieBOJ[0];
            }

            // TYPEOPERATION is checked only after the contact format, so a contact with a space is
            // reported before a missing operation type.
            if (string.IsNullOrEmpty(TYPEOPERATION))
            {
                clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");//MSB0006 Le type d'opération est obligatoire.
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebmotpasseoublieBOJ.Add(clsMiccomptewebmotpasseoublie);
                return clsMiccomptewebmotpasseoublieBOJ[0];
            }

            // Only the exact strings "03" and "04" pass; "3" or " 03" yield MSB0034.
            if ((TYPEOPERATION != "03") && (TYPEOPERATION != "04"))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0034", "01");//MSB0034 Le Type d'opérateur "03" ou "04" n'existe pas !).
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebmotpasseoublieBOJ.Add(clsMiccomptewebmotpasseoublie);
                return clsMiccomptewebmotpasseoublieBOJ[0];
            }

            // A '/' in the contact is tested after the operation type and reports the same message
            // code MSB0012 used for '-'. Contacts containing '@' pass all three character checks
            // as long as they hold no space, '-' or '/'.
            if (CL_CONTACT.Replace("/", "") != CL_CONTACT)
            {
                clsMiccomptewebmotpasseoublie.CL_IDCLIENT = "";
                clsMiccomptewebmotpasseoublie.RP_DATE = DateTime.Parse("01/01/1900").ToShortDateString();
                clsMiccomptewebmotpasseoublie.RP_CODEVALIDATION = "";
                clsMiccomptewebmotpasseoublie.RP_HEURE = DateTime.Parse("01/01/1900").ToShortDateString();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0012", "01");
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebmotpasseoublieBOJ.Add(clsMiccomptewebmotpasseoublie);
                return clsMiccomptewebmotpasseoublieBOJ[0];
            }

            try
            {
                // The settings load inside try, so an exception raised here lands in the catch
                // blocks rather than leaving the method. ConfigurationManager.AppSettings yields
                // null for an absent key. OE_D becomes clsDonnee's encryption key and OE_X its
                // user before the transaction starts.
                ObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
                ObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsDonnee.vogUtilisateur = ObjetEnvoi.OE_X;

                // The transaction starts before the session and licence checks, so those run
                // inside it. The finally block ends it on every way out of try, including the
                // returns at the two validation failures, since a return inside try still runs
                // finally.
                clsDonnee.pvgDemarrerTransaction();

                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                // Login, password and session key are passed empty with operation code "02", so of
                // the caller's values only SL_VERSIONAPK reaches this check. A "FALSE" first row
                // is copied into the reply object, which is added to the still-empty list so
                // finally finds it at element 0.
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, "", "", "", SL_VERSIONAPK, "02");
                if (clsMiccomptewebResultatBOJ[0].SL_RESULTAT == "FALSE")
                {
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                    clsMiccomptewebmotpasseoublieBOJ.Add(clsMiccomptewebmotpasseoublie);
                    return clsMiccomptewebmotpasseoublieBOJ[0];
                }

                // The device licence is checked against OS_MACADRESSE with code "01"; failure
                // returns the same way, and finally then sees "FALSE" at element 0.
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");
                if (clsMiccomptewebResultatBOJ[0].SL_RESULTAT == "FALSE")
                {
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                    clsMiccomptewebmotpasseoublieBOJ.Add(clsMiccomptewebmotpasseoublie);
                    return clsMiccomptewebmotpasseoublieBOJ[0];
                }

                // The lookup's rows replace the local list, so from here on element 0 is the
                // business layer's row. The SMS and mail steps read agency, account, operator,
                // date and message fields from it, and the catch blocks mark it instead of adding
                // the local object. Only SL_RESULTAT "TRUE" triggers a send; any other value is
                // returned as received.
                clsMiccomptewebmotpasseoublieBOJ = clsTontinewebWSBLL.pvgSelectDataSetUserForgotPassword(clsDonnee, LG_CODELANGUE, CL_CONTACT, CL_CODECLIENT, TYPEOPERATION);
                if (clsMiccomptewebmotpasseoublieBOJ[0].SL_RESULTAT == "TRUE")
                {

                    // A contact without '@' is treated as a phone number and goes through
                    // pvgTraitementSms.
                    if ((CL_CONTACT != "") && (! CL_CONTACT.Contains("@")))
                    {
                        
                        clsSmsoutWSBLL clsSmsoutWSBLL = new clsSmsoutWSBLL();
                        string SL_CODEMESSAGE = "";                  
                         clsParams clsParams = new clsParams();

                        // RP_DATE from the lookup row is parsed with DateTime.Parse, so a value
                        // that does not parse in the current culture throws FormatException, which
                        // the general catch turns into SL_RESULTAT "FALSE" on that same row. The
                        // inline note explains the "N" argument; "0024" and the other literal
                        // arguments are passed to pvgTraitementSms as written.
                        clsParams = clsSmsoutWSBLL.pvgTraitementSms(clsDonnee, clsMiccomptewebmotpasseoublieBOJ[0].AG_CODEAGENCE, clsMiccomptewebmotpasseoublieBOJ[0].PV_CODEPOINTVENTE, clsMiccomptewebmotpasseoublieBOJ[0].CO_CODECOMPTE, clsMiccomptewebmotpasseoublieBOJ[0].OB_NOMOBJET, CL_CONTACT, clsMiccomptewebmotpasseoublieBOJ[0].OP_CODEOPERATEUR, DateTime.Parse(clsMiccomptewebmotpasseoublieBOJ[0].RP_DATE)
                        , "", SL_CODEMESSAGE, "", clsMiccomptewebmotpasseoublieBOJ[0].SL_MESSAGECLIENT,"0024", "0", "01/01/1900", "0", "0", "N", "0", clsMiccomptewebmotpasseoublieBOJ[0].SL_LIBELLE1, clsMiccomptewebmotpasseoublieBOJ[0].SL_LIBELLE2); //"N" lorsqu’un sms est issu d’un client mobile (client Web ou client de type API ou Application mobile)

                        // The SMS outcome is kept apart in SL_RESULTATAPI and SL_MESSAGEAPI; a
                        // failed send leaves SL_RESULTAT at "TRUE", so the flag used to end the
                        // transaction is unaffected and only the message text changes.
                        clsMiccomptewebmotpasseoublieBOJ[0].SL_RESULTATAPI = clsParams.SL_RESULTAT;
                        clsMiccomptewebmotpasseoublieBOJ[0].SL_MESSAGEAPI = clsParams.SL_MESSAGE;

                        if (clsParams.SL_RESULTAT == "FALSE")
                        {
                            // The SMS message is appended after a space: an SL_MESSAGE of "X" and
                            // an API message of "Y" give "X Y".
                            clsMiccomptewebmotpasseoublieBOJ[0].SL_MESSAGE = clsMiccomptewebmotpasseoublieBOJ[0].SL_MESSAGE + " " + clsMiccomptewebmotpasseoublieBOJ[0].SL_MESSAGEAPI;
                        }
                    }

                    // An address with '@' is mailed only when CheckForInternetConnection returns
                    // true; otherwise nothing is sent and the reply still carries the lookup's
                    // "TRUE" result. The sender account and its password come from the row's
                    // AG_EMAIL and AG_EMAILMOTDEPASSE, the subject from SL_MESSAGEOBJET and the
                    // body from SL_MESSAGECLIENT plus a trailing space.
                    if (CL_CONTACT.Contains("@") && CheckForInternetConnection())
                    {

                        string mySubject = clsMiccomptewebmotpasseoublieBOJ[0].SL_MESSAGEOBJET;
                        string myBody = clsMiccomptewebmotpasseoublieBOJ[0].SL_MESSAGECLIENT + " ";
                        string myGmail = clsMiccomptewebmotpasseoublieBOJ[0].AG_EMAIL;
                        string myGmailPassword = clsMiccomptewebmotpasseoublieBOJ[0].AG_EMAILMOTDEPASSE;
                        string myTo = CL_CONTACT;
                        string myAttachment1 = "";
                        string myAttachment2 = "";
                        string myAttachment3 = "";

                        // All three attachment arguments are empty strings, and the recipient is
                        // the caller's contact exactly as received.
                        sendmail(mySubject, myBody, myGmail, myGmailPassword, myTo, myAttachment1, myAttachment2, myAttachment3);
                    }
                }
            }

            catch (System.Data.SqlClient.SqlException exp)
            {
                // This keeps element 0 in place for finally. If the lookup already returned rows,
                // row 0 is marked "FALSE" with the exception text; otherwise, as when a validation
                // call threw, the local object is marked and added. SqlException is caught before
                // the general case, but both branches do the same work.
                if (clsMiccomptewebmotpasseoublieBOJ.Count > 0)
                {
                    clsMiccomptewebmotpasseoublieBOJ[0].SL_RESULTAT = "FALSE";
                    clsMiccomptewebmotpasseoublieBOJ[0].SL_MESSAGE = exp.Message;
                }
                else
                {
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = "FALSE";
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = exp.Message;
                    clsMiccomptewebmotpasseoublieBOJ.Add(clsMiccomptewebmotpasseoublie);
                }
            }
            catch (Exception exp)
            {
                // Any other exception, including FormatException from parsing RP_DATE or an index
                // error on an empty returned list, is handled the same way as the SQL case.
                if (clsMiccomptewebmotpasseoublieBOJ.Count > 0)
                {
                    clsMiccomptewebmotpasseoublieBOJ[0].SL_RESULTAT = "FALSE";
                    clsMiccomptewebmotpasseoublieBOJ[0].SL_MESSAGE = exp.Message;
                }
                else
                {
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = "FALSE";
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = exp.Message;
                    clsMiccomptewebmotpasseoublieBOJ.Add(clsMiccomptewebmotpasseoublie);
                }
            }
            finally
            {
                // A "FALSE" at element 0 calls SetValue(false) on ObjetRetour, and
                // pvgTerminerTransaction receives the negation of its OR_BOOLEEN; a "TRUE" result
                // leaves ObjetRetour as constructed.
                if (clsMiccomptewebmotpasseoublieBOJ[0].SL_RESULTAT == "FALSE") ObjetRetour.SetValue(false);
                clsDonnee.pvgTerminerTransaction(!ObjetRetour.OR_BOOLEEN);
            }
            //Le code de validation ne part que par SMS ou e-mail, et le mot de passe de la messagerie de l'agence ne sort pas du service
            clsMiccomptewebmotpasseoublieBOJ[0].SL_LIBELLE2 = "";
            // These blankings run only when control leaves the try/catch normally; the early
            // returns from inside try hand back the local object, which never received these
            // lookup fields.
            clsMiccomptewebmotpasseoublieBOJ[0].SL_MESSAGECLIENT = "";
            clsMiccomptewebmotpasseoublieBOJ[0].AG_EMAILMOTDEPASSE = "";
            // Element 0 is either the lookup's row, with SL_RESULTATAPI and SL_MESSAGEAPI set when
            // an SMS was attempted, or an object marked "FALSE" with an exception message.
            return clsMiccomptewebmotpasseoublieBOJ[0];

        }

        /// <summary>
        /// Modification Mot de passe en ligne 
        /// </summary>
        /// <param name="DATEJOURNEE">Date : Date du jour</param>
        /// <param name="SL_MOTPASSEOLD">Chaîne de caractères : Ancien Mot de passe</param>
        /// <param name="SL_LOGINOLD">Chaîne de caractères : Ancien Login</param>
        /// <param name="SL_MOTPASSENEW">Chaîne de caractères : Nouveau Mot de Passe</param>
        /// <param name="SL_LOGINNEW">Chaîne de caractères : Nouveau Login</param>
        /// <param name="SL_LOGIN">Chaîne de caractères : Login</param>
        /// <param name="SL_MOTDEPASSE">Chaîne de caractères : Mot de passe</param>
        /// <param name="SL_CLESESSION">Chaîne de caractères : Clé de Session qui est obtenue à partir de la connexion avec userLogin</param>
        /// <param name="SL_VERSIONAPK">Chaîne de caractères : l'affectation de ce paramètre est manuelle et ce paramètre sera contrôlé par rapport à celui déjà existant dans la base</param>
        /// <param name="LG_CODELANGUE">Chaîne de caractères : 01 = Français , 02 = Anglais </param>
        /// <param name="TYPEOPERATEUR">Chaîne de caractères : 03 = client obligatoire  , 04 = Client déjà enregistré</param>
        /// <param name="OS_MACADRESSE">Chaîne de caractères : l'adresse MAC du telephone</param>
        public clsMiccomptewebUserNewPassword pvgUserUpdatePassword(string DATEJOURNEE, string SL_MOTPASSEOLD, string SL_LOGINOLD,
           string SL_MOTPASSENEW, string SL_LOGINNEW, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION,
           string SL_VERSIONAPK, string LG_CODELANGUE, string TYPEOPERATEUR, string OS_MACADRESSE
           )
        {
          

            // The AppSettings values are loaded here, before any check and outside the try block,
            // so the encryption key set on clsDonnee is the one every validation branch below
            // reuses.
            clsObjetRetour ObjetRetour = new clsObjetRetour();
            clsObjetEnvoi ObjetEnvoi = new clsObjetEnvoi();

            ObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
            ObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = ObjetEnvoi.OE_X;

            // The list is reassigned only when pvgUserUpdatePassword or
            // pvgUserUpdatePasswordClient returns; until then it is empty, so every early exit and
            // catch adds the local object, which finally and the caller then read as element 0.
            List<clsMiccomptewebUserNewPassword> clsMiccomptewebUserNewPasswordBOJ = new List<clsMiccomptewebUserNewPassword>();
            clsMiccomptewebUserNewPassword clsMiccomptewebUserNewPassword = new clsMiccomptewebUserNewPassword();
            List<clsMiccomptewebResultat> clsMiccomptewebResultatBOJ = new List<clsMiccomptewebResultat>();

            // Checks run in this order and stop at the first blank value: language, operator type,
            // APK version, old password, MAC address, old login, new password, new login, login,
            // password, session key. Each maps to one message code, resolved in LG_CODELANGUE by
            // pvgMobileSystemeException, and the first row's code, result and text are copied.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");//MSB0255 La langue est obligatoire
                clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebUserNewPasswordBOJ.Add(clsMiccomptewebUserNewPassword);
                return clsMiccomptewebUserNewPasswordBOJ[0];
            }

            // Only emptiness is tested; a value other than "03" or "04" is not rejected and later
            // follows the same path as "03".
            if (string.IsNullOrEmpty(TYPEOPERATEUR))
            {
                clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0236", "01");//MSB0236 Le type d'opérateur est obligatoire.
                clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebUserNewPasswordBOJ.Add(clsMiccomptewebUserNewPassword);
                return clsMiccomptewebUserNewPasswordBOJ[0];
            }

            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");//MSB0001 La version du Package APK est obligatoire.
                clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebUserNewPasswordBOJ.Add(clsMiccomptewebUserNewPassword);
                return clsMiccomptewebUserNewPasswordBOJ[0];
            }

            // The old and new credentials are only checked for presence; no content rule or
            // comparison between old and new values is applied in this method.
            if (string.IsNullOrEmpty(SL_MOTPASSEOLD))
            {
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0022", "01");//MSB0022 L’ancien Mot de passe est obligatoire.
                clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebUserNewPasswordBOJ.Add(clsMiccomptewebUserNewPassword);
                return clsMiccomptewebUserNewPasswordBOJ[0];
            }

            if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");//MSB0241 L'adresse MAC est obligatoire.
                clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebUserNewPasswordBOJ.Add(clsMiccomptewebUserNewPassword);
                return clsMiccomptewebUserNewPasswordBOJ[0];
            }

            if (string.IsNullOrEmpty(SL_LOGINOLD))
            {
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0023", "01");//MSB0023 L’ancien Login est obligatoire.
                clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebUserNewPasswordBOJ.Add(clsMiccomptewebUserNewPassword);
                return clsMiccomptewebUserNewPasswordBOJ[0];
            }

            if (string.IsNullOrEmpty(SL_MOTPASSENEW))
            {
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0024", "01");//MSB0024 Le nouveau Mot de passe est obligatoire.
                clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebUserNewPasswordBOJ.Add(clsMiccomptewebUserNewPassword);
                return clsMiccomptewebUserNewPasswordBOJ[0];
            }

            if (string.IsNullOrEmpty(SL_LOGINNEW))
            {
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0025", "01");//MSB0025 Le nouveau Login est obligatoire.
                clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebUserNewPasswordBOJ.Add(clsMiccomptewebUserNewPassword);
                return clsMiccomptewebUserNewPasswordBOJ[0];
            }

            // SL_LOGIN, SL_MOTDEPASSE and SL_CLESESSION are separate from the old and new pairs
            // and feed only pvgValidationdelaCledeSession below.
            if (string.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");//MSB0003 Le login est obligatoire.
                clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebUserNewPasswordBOJ.Add(clsMiccomptewebUserNewPassword);
                return clsMiccomptewebUserNewPasswordBOJ[0];
            }

            if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");//MSB0004 Le mot de passe est obligatoire.
                clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebUserNewPasswordBOJ.Add(clsMiccomptewebUserNewPassword);
                return clsMiccomptewebUserNewPasswordBOJ[0];
            }

            if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");//MSB0005 La cle session est obligatoire.
                clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                clsMiccomptewebUserNewPasswordBOJ.Add(clsMiccomptewebUserNewPassword);
                return clsMiccomptewebUserNewPasswordBOJ[0];
            }

            try
            {
                // The transaction opens before the session and licence checks; finally ends it on
                // every path out of try, including the two returns inside it.
                clsDonnee.pvgDemarrerTransaction();

                // The operator type maps to the session check's operation code: "04" gives "03",
                // anything else gives "01". For example, TYPEOPERATEUR "03" validates the session
                // with "01".
                string TYPEOPERATION = "03";
                if (TYPEOPERATEUR != "04")
                    TYPEOPERATION = "01";
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                // Here the caller's login, password and session key are all passed, with the APK
                // version; a "FALSE" first row is copied into the local object and returned
                // through the list.
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, TYPEOPERATION);
                if (clsMiccomptewebResultatBOJ[0].SL_RESULTAT == "FALSE")
                {
                    clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                    clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                    clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                    clsMiccomptewebUserNewPasswordBOJ.Add(clsMiccomptewebUserNewPassword);
                    return clsMiccomptewebUserNewPasswordBOJ[0];
                }


                // The device licence is checked against OS_MACADRESSE with code "01", and a
                // failure returns the same way as the session check.
                clsMiccomptewebResultatBOJ = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");
                if (clsMiccomptewebResultatBOJ[0].SL_RESULTAT == "FALSE")
                {
                    clsMiccomptewebUserNewPassword.SL_CODEMESSAGE = clsMiccomptewebResultatBOJ[0].SL_CODEMESSAGE;
                    clsMiccomptewebUserNewPassword.SL_RESULTAT = clsMiccomptewebResultatBOJ[0].SL_RESULTAT;
                    clsMiccomptewebUserNewPassword.SL_MESSAGE = clsMiccomptewebResultatBOJ[0].SL_MESSAGE;
                    clsMiccomptewebUserNewPasswordBOJ.Add(clsMiccomptewebUserNewPassword);
                    return clsMiccomptewebUserNewPasswordBOJ[0];
                }

                // "04" sends the change to pvgUserUpdatePassword and any other value to
                // pvgUserUpdatePasswordClient, both with the same arguments; the returned list
                // replaces the local one.
                if (TYPEOPERATEUR == "04")
                    clsMiccomptewebUserNewPasswordBOJ = clsTontinewebWSBLL.pvgUserUpdatePassword
                        (clsDonnee, LG_CODELANGUE, SL_MOTPASSEOLD, SL_LOGINOLD, SL_MOTPASSENEW, SL_LOGINNEW); //04 USER , DE TYPE COMPTE WEB
                else
                    clsMiccomptewebUserNewPasswordBOJ = clsTontinewebWSBLL.pvgUserUpdatePasswordClient
                        (clsDonnee, LG_CODELANGUE, SL_MOTPASSEOLD, SL_LOGINOLD, SL_MOTPASSENEW, SL_LOGINNEW); //03 CLIENT DE TYPE ESPACE SOUSCRIPTION

            }
            catch (System.Data.SqlClient.SqlException exp)
            {
                // The list is still empty when anything in try throws, because it is reassigned
                // only after the business call returns, so the added object becomes element 0 for
                // finally and the return.
                clsMiccomptewebUserNewPassword.SL_RESULTAT = "FALSE";
                clsMiccomptewebUserNewPassword.SL_MESSAGE = exp.Message;
                clsMiccomptewebUserNewPasswordBOJ.Add(clsMiccomptewebUserNewPassword);
            }
            catch (Exception exp)
            {

                // Non-SQL exceptions get the same handling: the local object is marked "FALSE"
                // with the exception text and added.
                clsMiccomptewebUserNewPassword.SL_RESULTAT = "FALSE";
                clsMiccomptewebUserNewPassword.SL_MESSAGE = exp.Message;
                clsMiccomptewebUserNewPasswordBOJ.Add(clsMiccomptewebUserNewPassword);
            }
            finally
            {
                // As in the other method, a "FALSE" at element 0 calls SetValue(false), and the
                // negation of OR_BOOLEEN is passed to pvgTerminerTransaction.
                if (clsMiccomptewebUserNewPasswordBOJ[0].SL_RESULTAT == "FALSE") ObjetRetour.SetValue(false);
                clsDonnee.pvgTerminerTransaction(!ObjetRetour.OR_BOOLEEN);
            }
            // The returned object is either the business layer's first row or the local object
            // filled by a validation failure or an exception.
            return clsMiccomptewebUserNewPasswordBOJ[0];


        }
    }
}
