/*
 * Serves three operations on the partial TontinewebClasse. Two return clsTontineCarte records
 * through the business layer's pvgSelectCarteCarnet, and one returns parameter list values through
 * pvgParametrelistevaleur. Each checks its string inputs in a fixed order. At the first gap, it
 * returns a one-element list whose message fields come from pvgMobileSystemeException for a
 * message code. Once the inputs pass, it loads OE_D and OE_X from appSettings into the shared
 * clsDonnee, starts a transaction, checks the session key and then the licence, and runs the
 * query. An exception becomes one entry with SL_RESULTAT "FALSE", and a finally block ends the
 * transaction.
 */
using System;
using System.Collections.Generic;
using TontineMobile.BOJ;
using System.Configuration;
using TontineMobile.WSTOOLS;
using Newtonsoft.Json;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        /// permet de faire la sélection des cartes Carnet
        /// </summary>
        public List<clsTontineCarte> pvgSelectCarteCarnet(String DATEJOURNEE, String AG_CODEAGENCE, String CL_CODECLIENT, String CT_CODECARTE, String SL_LOGIN, String SL_MOTDEPASSE, String SL_CLESESSION, String SL_VERSIONAPK, String LG_CODELANGUE, String OS_MACADRESSE, String OP_CODEOPERATEUR, String CM_IDCOMMERCIAL, String TYPEOPERATION)
        {
            // Only clsDonnee is a member of the class rather than a local, and every
            // business-layer call below receives it as its first argument. The result, envoi and
            // list objects are created fresh for each request.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // LesRetours is what the method returns. It holds either the single error entry built
            // in leRetour or the list produced by the business layer, which replaces it entirely.
            List<clsTontineCarte> LesRetours = new List<clsTontineCarte>();
            // All the guards below share leRetour, but only the first failing guard fills it and
            // adds it. The error list therefore holds exactly one entry.
            clsTontineCarte leRetour = new clsTontineCarte();
            List<clsMiccomptewebResultat> LesResultats = new List<clsMiccomptewebResultat>();

            // Optional inputs are normalised so that null and empty reach the business layer as
            // the same empty string. The later test TYPEOPERATION == "02" && CM_IDCOMMERCIAL == ""
            // relies on CM_IDCOMMERCIAL never being null at that point.
            if (string.IsNullOrEmpty(OP_CODEOPERATEUR)) OP_CODEOPERATEUR = "";
            if (string.IsNullOrEmpty(CT_CODECARTE)) CT_CODECARTE = "";
            // A missing operation type defaults to "01", which behaves like any value other than
            // "02": the client code is then required and padded, and no commercial is needed.
            if (string.IsNullOrEmpty(TYPEOPERATION)) TYPEOPERATION = "01";
            if (string.IsNullOrEmpty(CM_IDCOMMERCIAL)) CM_IDCOMMERCIAL = "";

            // The guards run in this order and the first failure wins. For example, a request with
            // neither agency nor date gets only the MSB0027 message.
            if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                // The cipher key here comes from the freshly created clsObjetEnvoi, because OE_D
                // and OE_X are only read from configuration inside the try block further down.
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // pvgMobileSystemeException turns a message code into result rows, and only the
                // first row is read, so at least one row is expected back. LG_CODELANGUE is passed
                // even though its own emptiness check comes later, so these early messages may be
                // requested with an empty language code.
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0027", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            // DATEJOURNEE is checked first for presence (MSB0014) and then for format (MSB0015),
            // so an empty string never reaches pvgTestSiDate1.
            if (string.IsNullOrEmpty(DATEJOURNEE))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            // The date string is only validated here, not converted. It is passed to the business
            // layer exactly as the caller sent it.
            if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            // Operation type "02" requires a commercial identifier. Because CM_IDCOMMERCIAL was
            // normalised above, both null and empty fail this test.
            if(TYPEOPERATION == "02" && CM_IDCOMMERCIAL == "")
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                // The message text is replaced with a fixed French sentence. The code and result
                // still come from MSB0255, the same code used below for a missing language.
                leRetour.SL_MESSAGE = "Le commercial doit être renseigné !!!";
                LesRetours.Add(leRetour);
                return LesRetours;
            }
            
            // This check follows four guards that already used LG_CODELANGUE to fetch their
            // messages. Moving it earlier would change which error a request with several gaps
            // receives.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            // The device address is needed later for the licence check, so its absence is reported
            // here (MSB0241) before any transaction starts.
            if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            // For any type other than "02" a client code is mandatory. With "02" the client code
            // is neither required nor reformatted, and it goes to the business layer as received,
            // possibly null.
            if (TYPEOPERATION != "02" && string.IsNullOrEmpty(CL_CODECLIENT))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0155", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }
            else
            {
                // Client codes are zero-padded to eight digits: "123" parses to 123 and formats as
                // "00000123". A longer code such as "123456789" keeps all nine digits, and a
                // fractional value like "12.6" is rounded to "00000013". The parse sits outside
                // the try block, so a non-numeric code throws out of the method instead of
                // yielding a FALSE entry.
                if(TYPEOPERATION != "02")
                CL_CODECLIENT = string.Format("{0:00000000}", double.Parse(CL_CODECLIENT));

                // The credential guards (version, login, password, session key) sit inside the
                // else branch but still run in a fixed order before anything touches the database.
                if (string.IsNullOrEmpty(SL_VERSIONAPK))
                {
                    WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                    leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                    leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                    leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                    LesRetours.Add(leRetour);
                    return LesRetours;
                }

                if (string.IsNullOrEmpty(SL_LOGIN))
                {
                    WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                    leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                    leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                    leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                    LesRetours.Add(leRetour);
                    return LesRetours;
                }

                if (string.IsNullOrEmpty(SL_MOTDEPASSE))
                {
                    WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                    leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                    leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                    leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                    LesRetours.Add(leRetour);
                    return LesRetours;
                }

                if (string.IsNullOrEmpty(SL_CLESESSION))
                {
                    WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                    leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                    leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                    leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                    LesRetours.Add(leRetour);
                    return LesRetours;
                }

                // Loading the keys, starting the transaction, both validations and the query all
                // sit in one try. A failure at any of these steps is caught below, and the finally
                // block still runs.
                try
                {
                    //Recuperer les 16 caracteres privees de la cle communication
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    // ConfigurationManager.AppSettings gives null for a key absent from the config
                    // file. OE_D then becomes the cipher key and OE_X the user on clsDonnee, both
                    // set before pvgDemarrerTransaction is called on it.
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                    //Commencement de la transaction      
                    clsDonnee.pvgDemarrerTransaction();
                    // The session and licence checks run inside the transaction just started, on
                    // the same clsDonnee, and both must pass before the card query.
                    WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();

                    //Valider la cle de session recue
                    LesResultats = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    // Only the exact text "FALSE" in the first row stops the request; any other
                    // value, null included, lets it continue. Returning from inside the try still
                    // runs the finally block, so the transaction is ended on this path too.
                    if (LesResultats[0].SL_RESULTAT == "FALSE")
                    {
                        leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                        leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                        leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                        LesRetours.Add(leRetour);
                        return LesRetours;
                    }

                    //Valider la licence d'utilisation
                    LesResultats = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "02");
                    // The licence check uses the device address validated above. Its failure is
                    // handled exactly like a session failure, returning one entry copied from the
                    // first result row.
                    if (LesResultats[0].SL_RESULTAT == "FALSE")
                    {
                        leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                        leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                        leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                        LesRetours.Add(leRetour);
                        return LesRetours;
                    }

                    // The business layer's list replaces LesRetours. The normalised type,
                    // commercial and operator values and the padded client code are passed on,
                    // along with the unchanged date and card code.
                    LesRetours = clsTontinewebWSBLL.pvgSelectCarteCarnet(clsDonnee, AG_CODEAGENCE, CL_CODECLIENT, CT_CODECARTE, DATEJOURNEE, LG_CODELANGUE, OP_CODEOPERATEUR, CM_IDCOMMERCIAL, TYPEOPERATION); 
                }
                catch (System.Data.SqlClient.SqlException e) { clsObjetRetour.SetValueMessage(false, e.Message); LesRetours = new List<clsTontineCarte> { new clsTontineCarte { SL_RESULTAT = "FALSE", SL_MESSAGE = e.Message } }; }
                catch (System.Exception e) { clsObjetRetour.SetValueMessage(false, e.Message); LesRetours = new List<clsTontineCarte> { new clsTontineCarte { SL_RESULTAT = "FALSE", SL_MESSAGE = e.Message } }; }
                finally { clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN); }

                // Reached after success or after a catch. In the catch case the list holds one
                // entry whose SL_MESSAGE is the exception text. The transaction is ended with
                // !clsObjetRetour.OR_BOOLEEN, a flag the catch blocks touch only through
                // SetValueMessage(false, ...).
                return LesRetours;
            }
        }

        //parametre liste valeur
        public List<clsMicparametrelistevaleurtontine> pvgParametrelistevaleur(String AG_CODEAGENCE, String CODE, String SX_CODESEXE, String PL_CODEPARAMETRELISTE, String VP_MONTANT, String VP_TYPEPARAMETRE, String VP_DETAIL, String SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, String SL_VERSIONAPK, String LG_CODELANGUE, String OS_MACADRESSE)
        {
            // Follows the same validate, authenticate and query pattern as the card selection, but
            // with fewer guards. There are no date, client, operation-type or commercial checks,
            // and no input normalisation.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // The return type is the parameter-list value record, and error entries reuse its
            // SL_CODEMESSAGE, SL_RESULTAT and SL_MESSAGE fields.
            List<clsMicparametrelistevaleurtontine> LesRetours = new List<clsMicparametrelistevaleurtontine>();
            clsMicparametrelistevaleurtontine leRetour = new clsMicparametrelistevaleurtontine();
            List<clsMiccomptewebResultat> LesResultats = new List<clsMiccomptewebResultat>();

            // Guard order here is agency, language, device address, then version, login, password
            // and session key.
            if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0027", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            // Unlike in the card methods, the language is checked second, so only the agency error
            // can be requested with an empty language code.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            // These credential guards are not nested in an else branch here, because no
            // client-code step comes before them.
            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            if (string.IsNullOrEmpty(SL_LOGIN))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            // The try block repeats the sequence of pvgSelectCarteCarnet: keys from appSettings,
            // transaction start, session check with "03", licence check with "02", then the query.
            try
            {
                //Recuperer les 16 caracteres privees de la cle communication
                clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                //Commencement de la transaction      
                clsDonnee.pvgDemarrerTransaction();
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();

                //Valider la cle de session recue
                LesResultats = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                // A rejected session returns from within the try, so the finally block still ends
                // the transaction.
                if (LesResultats[0].SL_RESULTAT == "FALSE")
                {
                    leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                    leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                    leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                    LesRetours.Add(leRetour);
                    return LesRetours;
                }

                //Valider la licence d'utilisation
                LesResultats = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "02");
                if (LesResultats[0].SL_RESULTAT == "FALSE")
                {
                    leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                    leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                    leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                    LesRetours.Add(leRetour);
                    return LesRetours;
                }
                // CODE, SX_CODESEXE, PL_CODEPARAMETRELISTE, VP_MONTANT, VP_TYPEPARAMETRE and
                // VP_DETAIL are never checked or converted in this method. Whatever the caller
                // sends, null included, reaches the business layer; VP_MONTANT stays a string.
                LesRetours = clsTontinewebWSBLL.pvgParametrelistevaleur(clsDonnee, AG_CODEAGENCE, CODE, SX_CODESEXE, PL_CODEPARAMETRELISTE, VP_MONTANT, VP_TYPEPARAMETRE, VP_DETAIL);
            }
            catch (System.Data.SqlClient.SqlException e) { clsObjetRetour.SetValueMessage(false, e.Message); LesRetours = new List<clsMicparametrelistevaleurtontine> { new clsMicparametrelistevaleurtontine { SL_RESULTAT = "FALSE", SL_MESSAGE = e.Message } }; }
            catch (System.Exception e) { clsObjetRetour.SetValueMessage(false, e.Message); LesRetours = new List<clsMicparametrelistevaleurtontine> { new clsMicparametrelistevaleurtontine { SL_RESULTAT = "FALSE", SL_MESSAGE = e.Message } }; }
            finally { clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN); }

            // On an exception, the single returned entry carries SL_RESULTAT "FALSE" and the
            // exception message. Its SL_CODEMESSAGE is left unset, because the initializer sets
            // only those two fields.
            return LesRetours;
        }

        /// <summary>
        /// permet de faire la sélection des cartes Carnet Client
        /// </summary>
        public List<clsTontineCarte> pvgSelectCarteCarnetClient(String DATEJOURNEE, String AG_CODEAGENCE, String CL_CODECLIENT, String CT_CODECARTE, String SL_LOGIN, String SL_MOTDEPASSE, String SL_CLESESSION, String SL_VERSIONAPK, String LG_CODELANGUE, String OS_MACADRESSE, String OP_CODEOPERATEUR, String CM_IDCOMMERCIAL, String TYPEOPERATION)
        {
            // Runs the same checks and the same business-layer query as pvgSelectCarteCarnet. The
            // differences are that the card code is also padded and that the session is validated
            // with "01" instead of "03".
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            List<clsTontineCarte> LesRetours = new List<clsTontineCarte>();
            clsTontineCarte leRetour = new clsTontineCarte();
            List<clsMiccomptewebResultat> LesResultats = new List<clsMiccomptewebResultat>();

            // Normalisation happens before the card code is padded, so a null card code becomes
            // empty and skips the padding.
            if (string.IsNullOrEmpty(OP_CODEOPERATEUR)) OP_CODEOPERATEUR = "";
            if (string.IsNullOrEmpty(CT_CODECARTE)) CT_CODECARTE = "";
            if (string.IsNullOrEmpty(TYPEOPERATION)) TYPEOPERATION = "01";
            if (string.IsNullOrEmpty(CM_IDCOMMERCIAL)) CM_IDCOMMERCIAL = "";
            // A card code of "42" becomes "00000042". This parse runs before every guard and
            // outside the try, so a non-numeric card code throws before even the agency check, and
            // no error entry is returned.
            if (CT_CODECARTE != "") CT_CODECARTE = string.Format("{0:00000000}", double.Parse(CT_CODECARTE));

            // From here on, the guard sequence and message codes match pvgSelectCarteCarnet one
            // for one.
            if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0027", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            if (string.IsNullOrEmpty(DATEJOURNEE))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            // A date that fails pvgTestSiDate1 gets MSB0015, and an accepted date string is
            // forwarded untouched.
            if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }


            // With type "02" this is the only identity requirement. The commercial takes the place
            // of the client code, which skips both the MSB0155 check and the padding.
            if(TYPEOPERATION == "02" && CM_IDCOMMERCIAL == "")
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = "Le commercial doit être renseigné !!!";
                LesRetours.Add(leRetour);
                return LesRetours;
            }
            
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            // As in the first method, the else branch below is entered both for type "02" and for
            // any request with a client code present.
            if (TYPEOPERATION != "02" && string.IsNullOrEmpty(CL_CODECLIENT))
            {
                WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0155", "01");
                leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                LesRetours.Add(leRetour);
                return LesRetours;
            }

            else
            {
                // Padding happens only after the client-code guard has passed, so an empty code is
                // reported as MSB0155 rather than failing inside double.Parse.
                if (TYPEOPERATION != "02") CL_CODECLIENT = string.Format("{0:00000000}", double.Parse(CL_CODECLIENT));
                if (string.IsNullOrEmpty(SL_VERSIONAPK))
                {
                    WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                    leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                    leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                    leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                    LesRetours.Add(leRetour);
                    return LesRetours;
                }

                if (string.IsNullOrEmpty(SL_LOGIN))
                {
                    WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                    leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                    leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                    leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                    LesRetours.Add(leRetour);
                    return LesRetours;
                }

                if (string.IsNullOrEmpty(SL_MOTDEPASSE))
                {
                    WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                    leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                    leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                    leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                    LesRetours.Add(leRetour);
                    return LesRetours;
                }

                if (string.IsNullOrEmpty(SL_CLESESSION))
                {
                    WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LesResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                    leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                    leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                    leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                    LesRetours.Add(leRetour);
                    return LesRetours;
                }
                // Unlike the card-code parse at the top, failures from here on are caught and
                // returned as a single FALSE entry.
                try
                {
                    //Recuperer les 16 caracteres privees de la cle communication
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                    //Commencement de la transaction      
                    clsDonnee.pvgDemarrerTransaction();
                    WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();

                    //Valider la cle de session recue
                    LesResultats = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "01");
                    // The session was just validated with "01", the only argument that differs
                    // from the session check in pvgSelectCarteCarnet. A "FALSE" first row ends the
                    // request here.
                    if (LesResultats[0].SL_RESULTAT == "FALSE")
                    {
                        leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                        leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                        leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                        LesRetours.Add(leRetour);
                        return LesRetours;
                    }

                    //Valider la licence d'utilisation
                    LesResultats = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "02");
                    if (LesResultats[0].SL_RESULTAT == "FALSE")
                    {
                        leRetour.SL_CODEMESSAGE = LesResultats[0].SL_CODEMESSAGE;
                        leRetour.SL_RESULTAT = LesResultats[0].SL_RESULTAT;
                        leRetour.SL_MESSAGE = LesResultats[0].SL_MESSAGE;
                        LesRetours.Add(leRetour);
                        return LesRetours;
                    }

                    // Calls the same business method as pvgSelectCarteCarnet, so card and client
                    // codes reach it in the same eight-digit form when present and numeric.
                    LesRetours = clsTontinewebWSBLL.pvgSelectCarteCarnet(clsDonnee, AG_CODEAGENCE, CL_CODECLIENT, CT_CODECARTE, DATEJOURNEE, LG_CODELANGUE, OP_CODEOPERATEUR, CM_IDCOMMERCIAL, TYPEOPERATION); 
                }
                catch (System.Data.SqlClient.SqlException e) { clsObjetRetour.SetValueMessage(false, e.Message); LesRetours = new List<clsTontineCarte> { new clsTontineCarte { SL_RESULTAT = "FALSE", SL_MESSAGE = e.Message } }; }
                catch (System.Exception e) { clsObjetRetour.SetValueMessage(false, e.Message); LesRetours = new List<clsTontineCarte> { new clsTontineCarte { SL_RESULTAT = "FALSE", SL_MESSAGE = e.Message } }; }
                finally { clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN); }

                // Success returns the business-layer list. Failure returns one FALSE entry
                // carrying the exception message, after the finally block has ended the
                // transaction.
                return LesRetours;
            }
        }
    }
}
