/*
 * Validates a mobile request to create a savings client and, when every check passes, creates the
 * client in one database transaction, then sends an SMS to EJ_TELEPHONE and, when addresses are
 * set, an email. Validation is a single if/else-if chain: the first failing check asks
 * pvgMobileSystemeException for a result built from a message code and LG_CODELANGUE, and returns
 * it at once. A working-day lookup on DATEJOURNEE sits midway, so later field checks run only
 * after it passes. The creation path validates the session key and the licence, upper-cases text
 * fields, calls pvgCreationClientTontine and then sends notifications. clsDonnee carries both the
 * encryption key and the transaction, and the finally block ends that transaction according to the
 * first result's SL_RESULTAT.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Management;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using TontineMobile.BOJ;
using Newtonsoft.Json;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        // METHODE DE CREATION D'UN CLIENT MOBILE
        public clsMiccomptewebmotpasseoublie pvgCreationClientTontineBis(
        string DATEJOURNEE,
        string AG_CODEAGENCE,
        string OP_CODEOPERATEUR,
        string CO_CODECOMMUNE,
        string EJ_ADRESSEGEOGRAPHIQUE,
        string PY_CODEPAYSNATIONALITE,
        string SM_CODESITUATIONMATRIMONIALE,
        string PF_CODEPROFESSION,
        string PI_CODEPIECE,
        string EJ_BOITEPOSTALE,
        string EJ_NOMEPARGNANTJOURNALIER,
        string EJ_PRENOMEPARGNANTJOURNALIER,
        string EJ_DATENAISSANCE,
        string EJ_LIEUNAISSANCE,
        string EJ_TELEPHONE,
        string EJ_FAX,
        string EJ_EMAIL,
        string EJ_SITEWEB,
        string EJ_NUMPIECE,
        string EJ_DATEEXPIRATIONPIECE, 
        string EJ_REGIMEMATRIMONIALE,
        string EJ_NBENFANT, 
        string CM_IDCOMMERCIAL,
        string MI_VALEUR,
        string EJ_LONGITUDELATIITUDE,
        string TYPEOPERATION, // 01
        string SL_LOGIN,
        string SL_MOTDEPASSE,
        string SL_CLESESSION, 
        string SL_VERSIONAPK,
        string LG_CODELANGUE,
        string OS_MACADRESSE,		
        clsDonnee clsDonnee,
        clsObjetEnvoi clsObjetEnvoi)
        {
            // Only its OR_BOOLEEN flag is used, in the finally block, to choose the argument
            // passed to pvgTerminerTransaction; nothing else reads this object.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();

            List<clsMiccomptewebmotpasseoublie> lgclsMiccomptewebmotpasseoublie = new List<clsMiccomptewebmotpasseoublie>();
            // One result object is shared by every early exit: each failing branch copies code,
            // result and message into it, adds it to the list and returns element 0. The catch
            // blocks reuse the same instance when an exception interrupts creation.
            clsMiccomptewebmotpasseoublie clsMiccomptewebmotpasseoublie = new clsMiccomptewebmotpasseoublie();

            // Receives the list returned by pvgMobileSystemeException or by the session and
            // licence validations; every branch reads only element 0, so those calls are expected
            // to return at least one entry.
            List<clsMiccomptewebResultat> lgclsMiccomptewebResultat = new List<clsMiccomptewebResultat>();

            // Missing coordinates are replaced by "0" before any check, so a request without a
            // location still reaches creation with a value.
            if (string.IsNullOrEmpty(EJ_LONGITUDELATIITUDE)) EJ_LONGITUDELATIITUDE = "0";
            // An empty or null child count travels on as "0", so the later isLetter test and the
            // creation call both see "0" rather than an empty value.
            if (string.IsNullOrEmpty(EJ_NBENFANT)) EJ_NBENFANT = "0";


            //////////////////////////////////////////////////////////////
            /////////////////// PARAMETRAGE RECUPERER ///////////////////
            ////////////////////////////////////////////////////////////


            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                // Each error branch builds its own BLL instance and sets vogCleCryptage from OE_D,
                // so clsDonnee carries that key when pvgMobileSystemeException runs; the same two
                // lines repeat in every branch below.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // The first three checks cover request parameters rather than client data: APK
                // version here, then language code, then MAC address. The "01" argument is the
                // same in every message lookup of this method.
                lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                // Only code, result flag and message are copied from the lookup; the other fields
                // of the returned object stay at their defaults.
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                return lgclsMiccomptewebmotpasseoublie[0];
            }
            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // LG_CODELANGUE is empty on this branch, yet it is still passed to the lookup, so
                // the message is built without a language code.
                lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                return lgclsMiccomptewebmotpasseoublie[0];
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // OS_MACADRESSE is required here because pvgValidationdelaLicence later validates
                // the licence against it.
                lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                return lgclsMiccomptewebmotpasseoublie[0];
            }


            //////////////////////////////////////////////////////////////
            /////////////////// CHAMP OBLIGATOIRE ///////////////////
            ////////////////////////////////////////////////////////////

            else if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                // Mandatory client fields start here. The agency code is checked before the date
                // checks because it is also written into OE_A for the working-day lookup.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                return lgclsMiccomptewebmotpasseoublie[0];
            }
            else if (string.IsNullOrEmpty(EJ_NOMEPARGNANTJOURNALIER))
            {
                // Surname, then first name, then birth date: the order of these branches decides
                // which single message the caller sees when several fields are missing.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0066", "01");
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                return lgclsMiccomptewebmotpasseoublie[0];
            }
            else if (string.IsNullOrEmpty(EJ_PRENOMEPARGNANTJOURNALIER))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0067", "01");
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                return lgclsMiccomptewebmotpasseoublie[0];
            }
            else if (string.IsNullOrEmpty(EJ_DATENAISSANCE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                return lgclsMiccomptewebmotpasseoublie[0];
            }
            else if (WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(EJ_DATENAISSANCE) == false)
            {
                // Presence is checked first and format second, so an empty birth date yields
                // MSB0014, and a non-empty value that pvgTestSiDate1 rejects yields MSB0015.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                return lgclsMiccomptewebmotpasseoublie[0];
            }
            else if (string.IsNullOrEmpty(DATEJOURNEE))
            {
                // DATEJOURNEE reuses the birth-date message codes: MSB0014 when it is empty and
                // MSB0015 when pvgTestSiDate1 rejects it.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                return lgclsMiccomptewebmotpasseoublie[0];
            }
            else if (WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE) == false)
            {
                // This test comes before the else branch, where DATEJOURNEE is handed to
                // DateTime.Parse.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                return lgclsMiccomptewebmotpasseoublie[0];
            }

            else
            {
                // Validation continues in this branch only after both dates have passed. The
                // working-day lookup runs before the remaining field checks.
                clsJourneetravailWSBLL clsJourneetravailWSBLL = new clsJourneetravailWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // OE_A and OE_J are the inputs to pvgValeurScalaireRequeteCount2: the agency code
                // and the parsed working date. clsObjetEnvoi is the caller's object, so these
                // writes are visible to the caller as well.
                clsObjetEnvoi.OE_A = AG_CODEAGENCE;
                // DateTime.Parse reads the text with the current thread culture, so servers with
                // different regional settings can read the same string differently. This line is
                // outside any try block, so a parse failure throws out of the method.
                clsObjetEnvoi.OE_J = DateTime.Parse(DATEJOURNEE);

                // The count is compared as a string: only an exact "0" rejects the request with
                // GNE0076. Any other text, including null, lets validation go on.
                if (clsJourneetravailWSBLL.pvgValeurScalaireRequeteCount2(clsDonnee, clsObjetEnvoi) == "0")
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "GNE0076", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(EJ_TELEPHONE))
                {
                    // The phone number is required; the three checks after it reject a value
                    // containing a space, a dash or a slash.
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0010", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (EJ_TELEPHONE.Replace(" ", "") != EJ_TELEPHONE)
                {
                    clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // Replace(" ", "") changes the string only when a space is present, so the
                    // inequality detects one: "07 12 34" becomes "071234", differs from the input,
                    // and the request returns MSB0011.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0011", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (EJ_TELEPHONE.Replace("-", "") != EJ_TELEPHONE)
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // A dash returns MSB0012: for example, "07-12" differs from "0712" after the
                    // replace.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0012", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (EJ_TELEPHONE.Replace("/", "") != EJ_TELEPHONE)
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // A slash, as in "07/12", also returns MSB0012. Other separators, such as
                    // dots, are not tested here and pass through to creation.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0012", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(EJ_LIEUNAISSANCE))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // Place of birth is required; the upper-casing before creation calls ToUpper
                    // on it directly and relies on this check.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0081", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(TYPEOPERATION)) // 01
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // TYPEOPERATION must be present here; its value is tested further down, where
                    // anything other than "01" is refused.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(EJ_REGIMEMATRIMONIALE))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // The marital regime must be present because it is upper-cased directly,
                    // without a null guard, before creation.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0082", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(PY_CODEPAYSNATIONALITE))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // Nationality, address, operator, commune and profession follow, each checked
                    // for presence. A missing OP_CODEOPERATEUR returns MSB0074, the same code used
                    // for a missing agency.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0084", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(EJ_ADRESSEGEOGRAPHIQUE))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // The geographic address is also upper-cased later without a null guard, so
                    // this presence check comes first.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0085", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(OP_CODEOPERATEUR))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(CO_CODECOMMUNE))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // A missing commune returns MSB0072; the commune code is passed unchanged to
                    // creation.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0072", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(PF_CODEPROFESSION))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // A missing profession returns MSB0086; the profession code is passed
                    // unchanged to creation.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0086", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(OP_CODEOPERATEUR))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(TYPEOPERATION)) 
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if ((TYPEOPERATION != "01"))  // 01
                {
                    clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new clsMiccomptewebUserLogin();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // Only the value "01" is accepted; any other operation type, for example "02",
                    // returns MSB0034.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0034", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(CM_IDCOMMERCIAL)) 
                {
                    clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new clsMiccomptewebUserLogin();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // The commercial identifier is required and is passed unchanged to creation.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0268", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(SM_CODESITUATIONMATRIMONIALE))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // Marital situation is required. EJ_NBENFANT was already defaulted to "0" at
                    // the top.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0087", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(EJ_NBENFANT))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0270", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (TontineMobile.WSTOOLS.clsChaineCaractere.ClasseChaineCaractere.isLetter(EJ_NBENFANT) == true)
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // Rejection depends only on what isLetter returns for the child count. The
                    // value is never converted to a number here and goes to creation as text.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0271", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }

                else if (string.IsNullOrEmpty(SL_LOGIN))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // Login, password and session key are the last fields checked, and
                    // pvgValidationdelaCledeSession uses them together.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // A missing password returns MSB0004; the password is only passed to session
                    // validation and is not stored by this method.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else if (string.IsNullOrEmpty(SL_CLESESSION))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // A missing session key returns MSB0005; passing this check means only that
                    // the key is non-empty, and its validity is checked inside the try block.
                    lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                    clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                    clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                    lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
                else
                {
                    // Everything from here runs inside one transaction held by clsDonnee. Early
                    // returns inside the try still run the finally block, so the transaction is
                    // ended on every exit from this block.
                    try
                    {
                        // The transaction is opened before the session and licence checks, so
                        // those calls and the creation run while it is open.
                        clsDonnee.pvgDemarrerTransaction();
                        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                        // The session is validated with login, password, session key and APK
                        // version together. This call passes "03" as its last argument, where the
                        // other calls pass "01".
                        lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                        // A "FALSE" result is returned as is. It is the only element of the list
                        // at this point, so the finally block reads "FALSE" and ends the
                        // transaction with the failure flag.
                        if (lgclsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                        {
                            clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                            clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                            clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                            lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                            return lgclsMiccomptewebmotpasseoublie[0];
                        }

                        // The licence is validated against the MAC address only after the session
                        // check has passed. A failure uses the same copy-and-return pattern, and
                        // the finally block again sees "FALSE".
                        lgclsMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");
                        if (lgclsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                        {
                            clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = lgclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                            clsMiccomptewebmotpasseoublie.SL_RESULTAT = lgclsMiccomptewebResultat[0].SL_RESULTAT;
                            clsMiccomptewebmotpasseoublie.SL_MESSAGE = lgclsMiccomptewebResultat[0].SL_MESSAGE;
                            lgclsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
                            return lgclsMiccomptewebmotpasseoublie[0];
                        }

                        // Text fields are upper-cased before storage. Required fields cannot be
                        // null here, because earlier branches returned on null or empty values.
                        // EJ_EMAIL and EJ_FAX keep their original case.
                        EJ_ADRESSEGEOGRAPHIQUE = EJ_ADRESSEGEOGRAPHIQUE.ToUpper();
                        // Optional fields are coalesced to "" before ToUpper, so a null
                        // post-office box, website or ID number reaches creation as an empty
                        // string.
                        EJ_BOITEPOSTALE = (EJ_BOITEPOSTALE ?? "").ToUpper();
                        EJ_NOMEPARGNANTJOURNALIER = EJ_NOMEPARGNANTJOURNALIER.ToUpper();
                        EJ_PRENOMEPARGNANTJOURNALIER = EJ_PRENOMEPARGNANTJOURNALIER.ToUpper();
                        EJ_LIEUNAISSANCE = EJ_LIEUNAISSANCE.ToUpper();
                        EJ_SITEWEB = (EJ_SITEWEB ?? "").ToUpper();
                        EJ_NUMPIECE = (EJ_NUMPIECE ?? "").ToUpper();
                        EJ_REGIMEMATRIMONIALE = EJ_REGIMEMATRIMONIALE.ToUpper();

                        // The list is replaced by the creation result. Element 0 now comes from
                        // pvgCreationClientTontine and carries the fields used below: point of
                        // sale, account, client id, messages and agency email settings.
                        // DATEJOURNEE goes in as the original text, not the parsed date.
                        lgclsMiccomptewebmotpasseoublie = clsTontinewebWSBLL.pvgCreationClientTontine(
                            clsDonnee,
                            LG_CODELANGUE,
                            AG_CODEAGENCE,
                            OP_CODEOPERATEUR,
                            CO_CODECOMMUNE,
                            EJ_ADRESSEGEOGRAPHIQUE,
                            PY_CODEPAYSNATIONALITE,
                            SM_CODESITUATIONMATRIMONIALE,
                            PF_CODEPROFESSION,
                            PI_CODEPIECE,
                            EJ_BOITEPOSTALE,
                            EJ_NOMEPARGNANTJOURNALIER,
                            EJ_PRENOMEPARGNANTJOURNALIER,
                            DATEJOURNEE,
                            EJ_DATENAISSANCE,
                            EJ_LIEUNAISSANCE,
                            EJ_TELEPHONE,
                            EJ_FAX,
                            EJ_EMAIL,
                            EJ_SITEWEB,
                            EJ_NUMPIECE,
                            EJ_DATEEXPIRATIONPIECE,
                            EJ_REGIMEMATRIMONIALE,
                            EJ_NBENFANT,
                            CM_IDCOMMERCIAL,
                            MI_VALEUR,
                            EJ_LONGITUDELATIITUDE,
                            TYPEOPERATION);

                        // Notifications are sent only after a "TRUE" creation, still inside the
                        // open transaction and before the finally block ends it.
                        if (lgclsMiccomptewebmotpasseoublie[0].SL_RESULTAT == "TRUE")
                        {
                            if (EJ_TELEPHONE != "")
                            {
                                clsSmsoutWSBLL clsSmsoutWSBLL = new clsSmsoutWSBLL();

                                // An 8-character number gets the prefix "00225": "12345678"
                                // becomes "0022512345678". Any other length, including a number
                                // that already carries the prefix, is sent unchanged.
                                if (EJ_TELEPHONE.Length == 8) EJ_TELEPHONE = "00225" + EJ_TELEPHONE;

                                clsParams clsParams = new clsParams();

                                // The SMS request mixes creation-result fields with fixed
                                // arguments ("0008", "0", "01/01/1900", "N"). The operation date
                                // comes from RP_DATE through DateTime.Parse; if that text cannot
                                // be parsed, the exception reaches the catch, which marks the
                                // whole operation "FALSE".
                                clsParams = clsSmsoutWSBLL.pvgTraitementSms(clsDonnee, 
                                                                            AG_CODEAGENCE,
                                                                            lgclsMiccomptewebmotpasseoublie[0].PV_CODEPOINTVENTE,
                                                                            lgclsMiccomptewebmotpasseoublie[0].CO_CODECOMPTE,
                                                                            lgclsMiccomptewebmotpasseoublie[0].OB_NOMOBJET,
                                                                            EJ_TELEPHONE,
                                                                            OP_CODEOPERATEUR,
                                                                            DateTime.Parse(lgclsMiccomptewebmotpasseoublie[0].RP_DATE),
                                                                            "",
                                                                            lgclsMiccomptewebmotpasseoublie[0].CL_IDCLIENT,
                                                                            "",
                                                                            lgclsMiccomptewebmotpasseoublie[0].SL_MESSAGECLIENT,
                                                                            "0008",
                                                                            "0",
                                                                            "01/01/1900",  
                                                                            "0",
                                                                            "0",
                                                                            "N",
                                                                            "0",
                                                                            lgclsMiccomptewebmotpasseoublie[0].SL_LIBELLE1,
                                                                            lgclsMiccomptewebmotpasseoublie[0].SL_LIBELLE2);

                                // The SMS outcome is stored separately from the creation outcome,
                                // in SL_RESULTATAPI and SL_MESSAGEAPI.
                                lgclsMiccomptewebmotpasseoublie[0].SL_RESULTATAPI = clsParams.SL_RESULTAT;
                                lgclsMiccomptewebmotpasseoublie[0].SL_MESSAGEAPI = clsParams.SL_MESSAGE;
                                // A failed SMS does not undo the creation: SL_RESULTAT stays
                                // "TRUE" and the API message is appended after a space. For
                                // example, "Client created" becomes "Client created Send failed".
                                if (clsParams.SL_RESULTAT == "FALSE")
                                    lgclsMiccomptewebmotpasseoublie[0].SL_MESSAGE = lgclsMiccomptewebmotpasseoublie[0].SL_MESSAGE + " " + lgclsMiccomptewebmotpasseoublie[0].SL_MESSAGEAPI;

                            }


                            // Envoyer mail
                            if (EJ_EMAIL != "" && lgclsMiccomptewebmotpasseoublie[0].AG_EMAIL != "" && lgclsMiccomptewebmotpasseoublie[0].AG_EMAILMOTDEPASSE != "")
                            {

                                // Reached only when the client gave a non-empty email and the
                                // creation result supplies both an agency sender address and its
                                // password; otherwise no mail is sent.
                                string objet;
                                string message;
                                string emailenvoyer;
                                string motdepasseemail;
                                string emaildestinataire;
                                // No attachments are sent; all three attachment slots are empty
                                // strings.
                                string piecejointe1 = "";
                                string piecejointe2 = "";
                                string piecejointe3 = "";

                                objet = lgclsMiccomptewebmotpasseoublie[0].SL_MESSAGEOBJET;
                                // The mail body is the same client message used for the SMS,
                                // followed by a space.
                                message = lgclsMiccomptewebmotpasseoublie[0].SL_MESSAGECLIENT + " ";
                                emailenvoyer = lgclsMiccomptewebmotpasseoublie[0].AG_EMAIL;
                                motdepasseemail = lgclsMiccomptewebmotpasseoublie[0].AG_EMAILMOTDEPASSE;
                                emaildestinataire = EJ_EMAIL;

                                // sendmail receives the agency's address and password as
                                // credentials. Its outcome is not read here, so a mail problem
                                // changes the result only if it throws, in which case the catch
                                // marks the operation "FALSE".
                                sendmail(objet, message, emailenvoyer, motdepasseemail, emaildestinataire, piecejointe1, piecejointe2, piecejointe3);
                            }

                        }
                    }

                    catch (SqlException ex)
                    {
                        // Inserting at index 0, rather than adding, puts the failure first even
                        // when the list already holds a "TRUE" creation entry. The caller and the
                        // finally block both read "FALSE".
                        clsMiccomptewebmotpasseoublie.SL_RESULTAT = "FALSE";
                        clsMiccomptewebmotpasseoublie.SL_MESSAGE = ex.Message;
                        lgclsMiccomptewebmotpasseoublie.Insert(0, clsMiccomptewebmotpasseoublie);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is handled the same way, and its message text is
                        // returned to the caller.
                        clsMiccomptewebmotpasseoublie.SL_RESULTAT = "FALSE";
                        clsMiccomptewebmotpasseoublie.SL_MESSAGE = ex.Message;
                        lgclsMiccomptewebmotpasseoublie.Insert(0, clsMiccomptewebmotpasseoublie);
                    }
                    finally
                    {
                        // The list always has an element here. Each path has either added the
                        // result, inserted the caught error, or indexed the creation list at the
                        // success check, which would have thrown into a catch if the list were
                        // empty.
                        if (lgclsMiccomptewebmotpasseoublie[0].SL_RESULTAT == "FALSE")
                        {
                            // SetValue(false) is the only change made to clsObjetRetour in this
                            // method, so OR_BOOLEEN is changed only on a failed result.
                            clsObjetRetour.SetValue(false);
                        }
                        // The argument is the negation of OR_BOOLEEN, so a failed result and a
                        // successful one end the transaction with opposite flags.
                        clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                    }

                    //Le mot de passe de la messagerie de l'agence ne sort pas du service
                    lgclsMiccomptewebmotpasseoublie[0].AG_EMAILMOTDEPASSE = "";
                    // Reached only when the try finished or an exception was caught. Validation
                    // failures inside the try have already returned their own object, and only
                    // element 0 is ever returned.
                    return lgclsMiccomptewebmotpasseoublie[0];
                }
            }
        }
    }
}
