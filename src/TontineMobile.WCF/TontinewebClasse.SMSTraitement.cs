/*
 * Checks the parameters of an operation request one rule at a time, hands a valid request to
 * clsTontinewebWSBLL.pvgSMSTraitement and may then send an SMS to the client. Each failed rule
 * asks clsTontinewebWSBLL.pvgMobileSystemeException for the message matching a code, copies its
 * first row into a single clsMiccomptewebmotpasseoublie and returns it. Because of this, the first
 * failing rule in source order decides the answer. Once every rule passes, a transaction is opened
 * on the class-level clsDonnee and the session key and licence are validated inside it before the
 * operation is processed. clsDonnee also carries the key and user read from the OE_D and OE_X app
 * settings, set at the start of each call before any business call receives it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using TontineMobile.BOJ;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using WEB.WSTOOLS;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        /// Always returns one object. TE_CODESMSTYPEOPERATION decides which rules apply. "16" also
        /// requires PI_CODEPIECE and PI_NUMPIECE. "18", "19" and "20" waive CL_CODECLIENT and
        /// SM_TELEPHONE. "20" also requires OP_CODEOPERATEURGUICHET. "15" and "16" are the only
        /// types that can lead to an SMS being sent. MC_LIBELLE and MC_REFERENCEPIECE are optional;
        /// every other parameter is required for every type.
        /// </summary>
        public clsMiccomptewebmotpasseoublie pvgSMSTraitement(string DATEJOURNEE, string AG_CODEAGENCE, string TE_CODESMSTYPEOPERATION, string CL_CODECLIENT, string MONTANTOPERATION, string MC_LIBELLE, string MC_REFERENCEPIECE, string SM_TELEPHONE, string PI_CODEPIECE, string PI_NUMPIECE, string MC_NOMTIERS, string OP_CODEOPERATEUR, string OP_CODEOPERATEURGUICHET, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            // Used only to carry a success flag from the catch block into the finally block, where
            // it decides the argument that ends the transaction.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();

            // Read from the configuration on each call; AppSettings yields null when a key is
            // absent, and that null would be copied into clsDonnee as is.
            clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];

            // Must be set before any business call, since every call below receives clsDonnee;
            // each branch later re-assigns vogCleCryptage the same OE_D value.
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

            // Null or empty optional fields become "" so the business layer always gets non-null
            // strings; neither field is ever rejected.
            if (string.IsNullOrEmpty(MC_LIBELLE)) { MC_LIBELLE = ""; }
            if (string.IsNullOrEmpty(MC_REFERENCEPIECE)) { MC_REFERENCEPIECE = ""; }

            // On a rule failure, the single error object is added here and element 0 returned. On
            // the main path the whole list is replaced by the one returned from the business
            // layer.
            List<clsMiccomptewebmotpasseoublie> ListeClasseretour = new List<clsMiccomptewebmotpasseoublie>();
            clsMiccomptewebmotpasseoublie ClasseMiccomptewebmotpasseoublie = new clsMiccomptewebmotpasseoublie();
            // Receives both message lookups and validation results. Only row 0 is read, so each of
            // those calls is relied on to return at least one row.
            List<clsMiccomptewebResultat> ListeClasseretourtest = new List<clsMiccomptewebResultat>();
            clsJourneetravailWSBLL ClasseJourneetravailBll;

            // This rule runs before all others, so a type "16" request with an empty PI_CODEPIECE
            // gets MSB0046 even when OS_MACADRESSE is also empty; for example, type "16" with both
            // empty returns MSB0046, not MSB0241.
            if (string.IsNullOrEmpty(PI_CODEPIECE) && TE_CODESMSTYPEOPERATION == "16")
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // Only the code, result and message are copied; every other field of the returned
                // object keeps its default value.
                ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0046", "01");
                ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                return ListeClasseretour[0];
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                // The MAC address is required for every type because the licence validation inside
                // the transaction is made against it.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                return ListeClasseretour[0];
            }

            else if (string.IsNullOrEmpty(PI_NUMPIECE) && TE_CODESMSTYPEOPERATION == "16")
            {
                // Same type "16" restriction as PI_CODEPIECE, but checked after the MAC address,
                // so a missing MAC address is reported first.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0047", "01");
                ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                return ListeClasseretour[0];
            }
            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                // The language code is required for every type, yet it is checked only after three
                // earlier rules; those earlier failures are looked up with whatever LG_CODELANGUE
                // was sent.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                return ListeClasseretour[0];
            }
            else if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                // The APK version is required here because it is later passed to the session key
                // validation.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                return ListeClasseretour[0];
            }
            else if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                // The agency code is required because it drives the working-day count, the SMS
                // decision and the SMS call itself.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0027", "01");
                ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                return ListeClasseretour[0];
            }
            else if (string.IsNullOrEmpty(TE_CODESMSTYPEOPERATION))
            {
                // An empty type never equals "16", so by this point the two type "16" rules cannot
                // have fired for an empty type.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0230", "01");
                ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                return ListeClasseretour[0];
            }

            else if (string.IsNullOrEmpty(CL_CODECLIENT) && TE_CODESMSTYPEOPERATION != "19" && TE_CODESMSTYPEOPERATION != "18" && TE_CODESMSTYPEOPERATION != "20")
            {
                // For example, type "19" with an empty CL_CODECLIENT passes this rule, whereas
                // type "15" with an empty CL_CODECLIENT returns MSB0155.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0155", "01");
                ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                return ListeClasseretour[0];
            }

            else if (string.IsNullOrEmpty(MONTANTOPERATION))
            {
                // IsNullOrEmpty does not trim, so an amount of "   " passes this rule, becomes ""
                // after the space removal below, and is then handed to isDigit.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0059", "01");
                ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                return ListeClasseretour[0];
            }
            else
            {
                // Removes spaces so a grouped amount such as "10 000" is tested and forwarded as
                // "10000". Only the plain space character is removed.
                MONTANTOPERATION = MONTANTOPERATION.Replace(" ", "");

                if (!TontineMobile.WSTOOLS.clsChaineCaractere.ClasseChaineCaractere.isDigit(MONTANTOPERATION))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // When isDigit rejects the stripped amount, the answer carries MSB0060; the
                    // stripped value is what the business layer receives when it passes.
                    ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0060", "01");
                    ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                    ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                    ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                    ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                    return ListeClasseretour[0];
                }
                else if (string.IsNullOrEmpty(DATEJOURNEE))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // The date is required for every type and is tested for emptiness before its
                    // format is checked.
                    ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                    ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                    ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                    ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                    ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                    return ListeClasseretour[0];
                }
                else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // This format check runs before DateTime.Parse below, so only strings accepted
                    // by pvgTestSiDate1 reach the parse.
                    ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                    ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                    ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                    ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                    ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                    return ListeClasseretour[0];
                }
                else
                {
                    // Checks that a working day exists for the agency and date. The agency code
                    // goes into OE_A and the parsed date into OE_J of clsObjetEnvoi, which is what
                    // pvgValeurScalaireRequeteCount2 receives alongside clsDonnee.
                    ClasseJourneetravailBll = new clsJourneetravailWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsObjetEnvoi.OE_A = AG_CODEAGENCE;
                    // DateTime.Parse uses the current thread culture, so the accepted day and
                    // month order depends on the server culture.
                    clsObjetEnvoi.OE_J = DateTime.Parse(DATEJOURNEE);

                    // The count comes back as a string. Only the exact value "0" rejects with
                    // GNE0076; any other string lets the request go on.
                    if (ClasseJourneetravailBll.pvgValeurScalaireRequeteCount2(clsDonnee, clsObjetEnvoi) == "0")
                    {
                        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "GNE0076", "01");
                        ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                        ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                        ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                        ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                        return ListeClasseretour[0];
                    }
                    else if (string.IsNullOrEmpty(SM_TELEPHONE) && TE_CODESMSTYPEOPERATION != "19" && TE_CODESMSTYPEOPERATION != "18" && TE_CODESMSTYPEOPERATION != "20")
                    {
                        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        // The phone rule uses the same exemption as the client code rule: types
                        // "18", "19" and "20" may omit it.
                        ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0010", "01");
                        ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                        ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                        ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                        ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                        return ListeClasseretour[0];
                    }
                    else if (string.IsNullOrEmpty(MC_NOMTIERS))
                    {
                        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        // The third-party name is required for every type; it is upper-cased just
                        // before the business call.
                        ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0202", "01");
                        ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                        ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                        ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                        ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                        return ListeClasseretour[0];
                    }

                    else if (string.IsNullOrEmpty(OP_CODEOPERATEUR))
                    {
                        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        // The operator code is required for every type, whereas the counter
                        // operator below is required only for type "20".
                        ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0203", "01");
                        ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                        ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                        ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                        ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                        return ListeClasseretour[0];
                    }

                    else if (string.IsNullOrEmpty(OP_CODEOPERATEURGUICHET) && TE_CODESMSTYPEOPERATION == "20")
                    {
                        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        // Only type "20" needs a counter operator; for other types an empty value
                        // is forwarded as is.
                        ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0237", "01");
                        ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                        ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                        // The looked-up message is replaced by fixed French text, so this branch's
                        // message does not follow LG_CODELANGUE; the code and result still come
                        // from MSB0237.
                        ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = "L'opérateur guichet est obligatoire !!!";
                        ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                        return ListeClasseretour[0];
                    }
                    else if (string.IsNullOrEmpty(SL_LOGIN))
                    {
                        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        // Login, password and session key are required in this order, because all
                        // three feed pvgValidationdelaCledeSession inside the transaction.
                        ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                        ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                        ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                        ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                        ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                        return ListeClasseretour[0];
                    }

                    else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
                    {
                        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                        ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                        ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                        ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                        ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                        return ListeClasseretour[0];
                    }
                    else if (string.IsNullOrEmpty(SL_CLESESSION))
                    {
                        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        ListeClasseretourtest = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                        ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                        ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                        ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                        ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                        return ListeClasseretour[0];
                    }

                    else
                    {
                        // Only SqlException is caught. Any other exception leaves the method after
                        // the finally block has ended the transaction.
                        try
                        {
                            // The transaction opens before the session and licence checks, so they
                            // run inside it. Each exit from the try block, including the early
                            // returns below, passes through finally.
                            clsDonnee.pvgDemarrerTransaction();

                            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                            // Only an exact "FALSE" result stops the request, and its code, result
                            // and message are returned as they came; any other value lets
                            // processing continue.
                            ListeClasseretourtest = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                            if (ListeClasseretourtest[0].SL_RESULTAT == "FALSE")
                            {
                                ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                                ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                                ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                                ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                                return ListeClasseretour[0];
                            }

                            // The licence is validated against the MAC address checked earlier,
                            // under the same "FALSE"-only rule as the session check.
                            ListeClasseretourtest = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");
                            if (ListeClasseretourtest[0].SL_RESULTAT == "FALSE")
                            {
                                ClasseMiccomptewebmotpasseoublie.SL_CODEMESSAGE = ListeClasseretourtest[0].SL_CODEMESSAGE;
                                ClasseMiccomptewebmotpasseoublie.SL_RESULTAT = ListeClasseretourtest[0].SL_RESULTAT;
                                ClasseMiccomptewebmotpasseoublie.SL_MESSAGE = ListeClasseretourtest[0].SL_MESSAGE;
                                ListeClasseretour.Add(ClasseMiccomptewebmotpasseoublie);
                                return ListeClasseretour[0];
                            }

                            // Upper-cased with the current culture before being sent to the
                            // business layer.
                            MC_NOMTIERS = MC_NOMTIERS.ToUpper();
                            // The returned list replaces ListeClasseretour. Row 0 of the new list
                            // drives the SMS step and is what the method returns. The argument
                            // order differs from this method's signature: DATEJOURNEE comes after
                            // CL_CODECLIENT.
                            ListeClasseretour = clsTontinewebWSBLL.pvgSMSTraitement(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, TE_CODESMSTYPEOPERATION,
                                            CL_CODECLIENT, DATEJOURNEE, MONTANTOPERATION, MC_LIBELLE, MC_REFERENCEPIECE, SM_TELEPHONE, PI_CODEPIECE, PI_NUMPIECE,
                                            MC_NOMTIERS, OP_CODEOPERATEUR, OP_CODEOPERATEURGUICHET);

                            // ENVOI DU SMS
                            if (ListeClasseretour[0].ENVOISMS == "1")
                            {
                                // An SMS is considered only when the business row asks for one
                                // with ENVOISMS "1", reports SL_RESULTAT "TRUE" and has a client
                                // phone other than "".
                                if (ListeClasseretour[0].SL_RESULTAT == "TRUE")
                                {
                                    //si un telephone est present dans le sms
                                    if (ListeClasseretour[0].CL_TELEPHONE != "")
                                    {
                                        clsSmsoutWSBLL ClasseSmsWsbll = new clsSmsoutWSBLL();
                                        // Maps the request type to the SMS type code. "15" gives
                                        // "0010" and sets SL_LIBELLE1 to "C"; "16" gives "0011"
                                        // and sets "D". Any other type keeps "" and skips the
                                        // sending block. SL_LIBELLE1 is written on the returned
                                        // row, so the caller sees it too.
                                        string TE_CODESMSTYPEOP = "";
                                        if (TE_CODESMSTYPEOPERATION == "15")
                                        {
                                            TE_CODESMSTYPEOP = "0010"; ListeClasseretour[0].SL_LIBELLE1 = "C";
                                        }
                                        if (TE_CODESMSTYPEOPERATION == "16")
                                        {
                                            TE_CODESMSTYPEOP = "0011"; ListeClasseretour[0].SL_LIBELLE1 = "D";
                                        }
                                        if (TE_CODESMSTYPEOPERATION == "16" || TE_CODESMSTYPEOPERATION == "15")
                                        {
                                            clsGestionSMSWSBLL ClasseGestionSMSWSBLL = new clsGestionSMSWSBLL();
                                            bool pbol_OBinitialise = false;
                                            // METHODE POUR VERIFIER S'IL DECISION D'ENVOI SMS POUR LE CLIENT COURRANT
                                            pbol_OBinitialise = ClasseGestionSMSWSBLL.pvgDecisionEnvoiSMS(clsDonnee, AG_CODEAGENCE);

                                            // pvgDecisionEnvoiSMS decides per agency. When it
                                            // returns false, no SMS is sent and the API result
                                            // fields stay unset.
                                            if (pbol_OBinitialise)
                                            {
                                                // The piece date is parsed from the returned row's
                                                // MC_DATEPIECE string, and the fixed literals after
                                                // the SMS type code are passed unchanged on every
                                                // call.
                                                clsParams ParamsSms = new clsParams();
                                                //pour l'envoi du SMS de depot ou retrait
                                                ParamsSms = ClasseSmsWsbll.pvgTraitementSms(clsDonnee, AG_CODEAGENCE, ListeClasseretour[0].PV_CODEPOINTVENTE, ListeClasseretour[0].CO_CODECOMPTE, ListeClasseretour[0].OB_NOMOBJET,
                                                ListeClasseretour[0].CL_TELEPHONE, ListeClasseretour[0].OP_CODEOPERATEUR, DateTime.Parse(ListeClasseretour[0].MC_DATEPIECE),
                                                "", ListeClasseretour[0].CL_IDCLIENT, "", ListeClasseretour[0].SL_MESSAGECLIENT, TE_CODESMSTYPEOP
                                                , "0", "01/01/1900", "0", "0", "N", "0", ListeClasseretour[0].SL_LIBELLE1, ListeClasseretour[0].SL_LIBELLE2);
                                                // The SMS outcome is stored in separate API fields,
                                                // so the row's SL_RESULTAT stays "TRUE" even when
                                                // sending fails.
                                                ListeClasseretour[0].SL_RESULTATAPI = ParamsSms.SL_RESULTAT;
                                                ListeClasseretour[0].SL_MESSAGEAPI = ParamsSms.SL_MESSAGE;
                                                // On SMS failure the API message is appended after a
                                                // space; for example, "A" and "B" give "A B". The
                                                // operation itself is not undone by this.
                                                if (ParamsSms.SL_RESULTAT == "FALSE") ListeClasseretour[0].SL_MESSAGE = ListeClasseretour[0].SL_MESSAGE + " " + ListeClasseretour[0].SL_MESSAGEAPI;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (SqlException Exp)
                        {
                            // Only SL_RESULTAT and SL_MESSAGE are set on the failure object;
                            // SL_CODEMESSAGE keeps its default value.
                            clsMiccomptewebmotpasseoublie ClasseMiccomptewebmotpasseoublieRetour = new clsMiccomptewebmotpasseoublie();
                            ClasseMiccomptewebmotpasseoublieRetour.SL_RESULTAT = "FALSE";
                            ClasseMiccomptewebmotpasseoublieRetour.SL_MESSAGE = Exp.Message;
                            // Inserted at index 0 so it is the one returned, even when the list
                            // already holds rows from the business call; those rows stay behind
                            // it.
                            ListeClasseretour.Insert(0, ClasseMiccomptewebmotpasseoublieRetour);

                            // This is the only change this method makes to clsObjetRetour before
                            // the finally block reads OR_BOOLEEN.
                            clsObjetRetour.SetValueMessage(false, Exp.Message);
                        }
                        finally
                        {
                            // Receives the negation of OR_BOOLEEN. After a SqlException it
                            // reflects the SetValueMessage(false, ...) call; otherwise it reflects
                            // whatever clsObjetRetour held since construction.
                            clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                        }

                        // Returns the business layer's first row on success, or the inserted
                        // failure row after a SqlException.
                        return ListeClasseretour[0];
                    }
                }
            }
        }
    }
}
