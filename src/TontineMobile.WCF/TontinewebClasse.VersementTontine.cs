/*
 * Checks a mobile request one parameter at a time, then hands it to
 * clsTontinewebWSBLL.pvgVersementTontine to post the amount (MONTANT) and notifies the client by
 * SMS and e-mail. pvgVersementTontine loads two configuration values onto the shared clsDonnee
 * context. When a check fails, it returns the text for one message code from
 * pvgMobileSystemeException. Once every check passes, it opens a transaction on clsDonnee,
 * validates the session and the device licence, and posts the amount. pvgVersementTontineDiffere
 * replays a list of parameter sets through that same method, giving each item a fresh clsDonnee,
 * and keeps the first failure as its answer.
 */
using System;
using System.Collections.Generic;
using TontineMobile.WSTOOLS;
using System.Data.SqlClient;
using TontineMobile.WSBLL;
using TontineMobile.BOJ;

namespace TontineMobile.WCF
{

    public partial class TontinewebClasse : ITontinewebClasse
    {



        /// <summary>
        /// Returns a single clsResultatOperation1. On a failed check it holds the code, result flag
        /// and text from the first entry of pvgMobileSystemeException. Otherwise it is the first
        /// entry returned by the posting call, possibly extended with SMS API status. Checks run in
        /// a fixed order, so a caller missing several values only hears about the first: an empty
        /// AG_CODEAGENCE together with an empty CT_CODECARTE yields MSB0027, not MSB0157.
        /// </summary>
        public clsResultatOperation1 pvgVersementTontine(string DATEJOURNEE, string AG_CODEAGENCE, string TE_CODESMSTYPEOPERATION, string EJ_CODEEPARGNANTJOURNALIER, string CT_CODECARTE, string STICKER, string ST_STICKERCODE1, string ST_STICKERCODE2, string MC_NOMTIERS, string PI_CODEPIECE, string MC_NUMPIECETIERS, string MONTANT, string SM_TELEPHONE, string OP_CODEOPERATEUR, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string SIGNATURE, string TYPEOPERATION, string TYPEOPERATEUR, string LG_CODELANGUE, string OS_MACADRESSE)
        {

            // Stays empty and is passed unchanged to the posting call as its start-time argument.
            string vaStartTime = "";

            // Read only in the finally block, where it carries whether the returned entry is a
            // failure into pvgTerminerTransaction.
            clsObjetRetour Retour = new clsObjetRetour();
            // Carries request values for BLL queries; here only OE_D, OE_X, OE_A and OE_J are set.
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();




            // Both values come from appSettings. OE_D is copied into vogCleCryptage and OE_X into
            // vogUtilisateur on the shared clsDonnee, and OE_D is written back again before each
            // later lookup.
            clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];

            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

            // Every exit returns element 0 of this list, so whatever sits at index 0 is the reply.
            List<clsResultatOperation1> Resultat = new List<clsResultatOperation1>();
            // Holds the answer of each message or validation lookup; only its first entry is ever
            // read.
            List<clsMiccomptewebResultat> clsMiccomptewebResultat = new List<clsMiccomptewebResultat>();


            // French culture on the request thread makes the later DateTime.Parse calls read
            // DATEJOURNEE and MC_DATEPIECE in day-month order, so a value written 03/04 means day
            // 3 of month 4.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("fr-FR");
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;

            // Fills optional parameters with defaults. Language falls back to fr, and a missing
            // TYPEOPERATEUR becomes 03, which makes the operator-code check further down apply.
            // Null third-party fields become empty strings, so later comparisons and the BLL never
            // see null there.
            if (LG_CODELANGUE == null || LG_CODELANGUE == "") LG_CODELANGUE = "fr";
            if (MC_NOMTIERS == null || MC_NOMTIERS == "") MC_NOMTIERS = "";
            if (PI_CODEPIECE == null || PI_CODEPIECE == "") PI_CODEPIECE = "";
            if (MC_NUMPIECETIERS == null || MC_NUMPIECETIERS == "") MC_NUMPIECETIERS = "";
            if (TYPEOPERATEUR == null || TYPEOPERATEUR == "") TYPEOPERATEUR = "03";



            // CONTROLE DES VARIABLES
            //========================
            clsJourneetravailWSBLL clsJourneetravailWSBLL;

            // From here, each failure branch builds a fresh result and asks
            // pvgMobileSystemeException for one message code in the request language with flag 01.
            // It copies the first returned entry's code, result and message, and returns before
            // any transaction is opened.
            if (LG_CODELANGUE == null || LG_CODELANGUE == "")
            {
                clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                Resultat.Add(oCClsResultatOperation);
                return Resultat[0];
            }

            else if (OS_MACADRESSE == null || OS_MACADRESSE == "")
            {
                // A device MAC address is required because it is the key for the licence check
                // inside the transaction.
                clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                Resultat.Add(oCClsResultatOperation);
                return Resultat[0];
            }



            else if (SL_VERSIONAPK == null || SL_VERSIONAPK == "")
            {
                // The APK version is required because it is passed to session validation.
                clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                Resultat.Add(oCClsResultatOperation);
                return Resultat[0];
            }
            else if (AG_CODEAGENCE == null || AG_CODEAGENCE == "")
            {
                // The agency code is required because the count query below and the SMS decision
                // both filter on it.
                clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0027", "01");
                oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                Resultat.Add(oCClsResultatOperation);
                return Resultat[0];
            }
            else if (EJ_CODEEPARGNANTJOURNALIER == null || EJ_CODEEPARGNANTJOURNALIER == "")
            {
                // EJ_CODEEPARGNANTJOURNALIER and, next, CT_CODECARTE must both be present; both
                // are passed straight to the posting call.
                clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0155", "01");
                oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                Resultat.Add(oCClsResultatOperation);
                return Resultat[0];
            }
            else if (CT_CODECARTE == null || CT_CODECARTE == "")
            {
                clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0157", "01");
                oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                Resultat.Add(oCClsResultatOperation);
                return Resultat[0];
            }

            else if (DATEJOURNEE == null || DATEJOURNEE == "")
            {
                // The date is first checked for presence and then by pvgTestSiDate1, so
                // DateTime.Parse further down is only reached with a value the date helper
                // accepts, outside any try block.
                clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                Resultat.Add(oCClsResultatOperation);
                return Resultat[0];
            }

            else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE))
            {
                // A date string that pvgTestSiDate1 rejects ends here with MSB0015.
                clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                Resultat.Add(oCClsResultatOperation);
                return Resultat[0];
            }

            else
            {

                // With the presence checks passed, the agency and the parsed date are loaded into
                // clsObjetEnvoi as OE_A and OE_J for the count query.
                clsJourneetravailWSBLL = new clsJourneetravailWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsObjetEnvoi.OE_A = AG_CODEAGENCE;
                clsObjetEnvoi.OE_J = System.DateTime.Parse(DATEJOURNEE);

                // The count comes back as a string. Exactly "0" for this agency and date refuses
                // the request with GNE0076; any other string, including an empty one, lets
                // processing continue.
                if (clsJourneetravailWSBLL.pvgValeurScalaireRequeteCount2(clsDonnee, clsObjetEnvoi) == "0")
                {
                    clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                    clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "GNE0076", "01");
                    oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                    oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                    Resultat.Add(oCClsResultatOperation);
                    return Resultat[0];
                }
                else if (MC_NOMTIERS == null || MC_NOMTIERS == "")
                {
                    // MC_NOMTIERS was normalized to an empty string at the start, so a null or an
                    // empty name both end here with MSB0202.
                    clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                    clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0202", "01");
                    oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                    oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                    Resultat.Add(oCClsResultatOperation);
                    return Resultat[0];
                }

                else if ((OP_CODEOPERATEUR == null || OP_CODEOPERATEUR == "") && TYPEOPERATEUR == "03")
                {
                    // The operator code is mandatory only when TYPEOPERATEUR is 03, which is also
                    // what a missing operator type becomes; any other operator type may leave it
                    // empty.
                    clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                    clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0203", "01");
                    oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                    oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                    Resultat.Add(oCClsResultatOperation);
                    return Resultat[0];
                }

                else if (SL_LOGIN == null || SL_LOGIN == "")
                {
                    // Login, password and session key are each required because all three are
                    // passed to pvgValidationdelaCledeSession.
                    clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                    clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                    oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                    oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                    Resultat.Add(oCClsResultatOperation);
                    return Resultat[0];
                }
                else if (SL_MOTDEPASSE == null || SL_MOTDEPASSE == "")
                {
                    clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                    clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                    oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                    oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                    Resultat.Add(oCClsResultatOperation);
                    return Resultat[0];
                }
                else if (SL_CLESESSION == null || SL_CLESESSION == "")
                {
                    clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                    clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                    oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                    oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                    Resultat.Add(oCClsResultatOperation);
                    return Resultat[0];
                }
                else if (TYPEOPERATION == null || TYPEOPERATION == "")
                {
                    // TYPEOPERATION is required because it decides below whether sticker data must
                    // be supplied.
                    clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                    clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                    oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                    oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                    Resultat.Add(oCClsResultatOperation);
                    return Resultat[0];
                }
                else if (TE_CODESMSTYPEOPERATION == null || TE_CODESMSTYPEOPERATION == "")
                {
                    // The SMS operation type must be supplied, even though a successful posting
                    // later replaces it with 0005 for the notification.
                    clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                    clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0230", "01");
                    oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                    oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                    Resultat.Add(oCClsResultatOperation);
                    return Resultat[0];
                }

                else
                {

                    // Only operation type 02 needs sticker data: STICKER, then ST_STICKERCODE1,
                    // then ST_STICKERCODE2 must each be non-empty, checked in that order. For any
                    // other type the sticker parameters pass through as received.
                    if (TYPEOPERATION == "02")
                    {
                        if (String.IsNullOrEmpty(STICKER))
                        {

                            clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                            clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                            clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0231", "01");
                            oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                            oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                            oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                            Resultat.Add(oCClsResultatOperation);
                            return Resultat[0];

                        }

                        else if (ST_STICKERCODE1 == null || ST_STICKERCODE1 == "")
                        {
                            clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                            clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                            clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0232", "01");
                            oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                            oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                            oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                            Resultat.Add(oCClsResultatOperation);
                            return Resultat[0];
                        }
                        else if (ST_STICKERCODE2 == null || ST_STICKERCODE2 == "")
                        {
                            clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                            clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                            clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0233", "01");
                            oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                            oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                            oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                            Resultat.Add(oCClsResultatOperation);
                            return Resultat[0];
                        }



                    }

                    // The amount checks apply to every operation type and run after the sticker
                    // checks.
                    if (MONTANT == null || MONTANT == "")
                    {
                        clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                        clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0059", "01");
                        oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                        oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                        oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                        Resultat.Add(oCClsResultatOperation);
                        return Resultat[0];
                    }
                    else if (!TontineMobile.WSTOOLS.clsChaineCaractere.ClasseChaineCaractere.isDigit(MONTANT))
                    {
                        // MONTANT must satisfy isDigit; it stays a string and reaches the posting
                        // call as text.
                        clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                        clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        clsMiccomptewebResultat = oTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0060", "01");
                        oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                        oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                        oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                        Resultat.Add(oCClsResultatOperation);
                        return Resultat[0];
                    }
                    else
                        try
                        {
                            // Opens the transaction on the shared clsDonnee. Every path after this
                            // point, including the early returns on a session or licence failure,
                            // goes through the finally block that ends it.
                            clsDonnee.pvgDemarrerTransaction();


                            // Validation de la cle de session
                            //================================
                            clsResultatOperation1 oCClsResultatOperation = new clsResultatOperation1();
                            // One BLL instance serves session validation, licence validation and
                            // posting, all inside the same transaction.
                            clsTontinewebWSBLL oTontinewebWSBLL = new clsTontinewebWSBLL();
                            // A FALSE answer is returned as it stands. The finally block then sees
                            // that FALSE entry at index 0 and flags the failure.
                            clsMiccomptewebResultat = oTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, TYPEOPERATEUR);

                            if (clsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                            {
                                oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                                oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                                oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                                Resultat.Add(oCClsResultatOperation);
                                return Resultat[0];

                            }

                            // Licence validation uses the MAC address with flag 01, and on FALSE
                            // also returns its own first entry.
                            clsMiccomptewebResultat = oTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");

                            if (clsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                            {
                                oCClsResultatOperation.SL_CODEMESSAGE = clsMiccomptewebResultat[0].SL_CODEMESSAGE;
                                oCClsResultatOperation.SL_RESULTAT = clsMiccomptewebResultat[0].SL_RESULTAT;
                                oCClsResultatOperation.SL_MESSAGE = clsMiccomptewebResultat[0].SL_MESSAGE;
                                Resultat.Add(oCClsResultatOperation);
                                return Resultat[0];

                            }


                            // Replaces the whole result list with the posting call's answer. Its
                            // first entry carries the outcome plus the phone, e-mail, agency mail
                            // account and message texts used for the notifications below.
                            Resultat = oTontinewebWSBLL.pvgVersementTontine(clsDonnee, LG_CODELANGUE,
                                AG_CODEAGENCE, TE_CODESMSTYPEOPERATION, EJ_CODEEPARGNANTJOURNALIER, CT_CODECARTE, vaStartTime,
                                STICKER, ST_STICKERCODE1, ST_STICKERCODE2,
                                MC_NOMTIERS, PI_CODEPIECE, MC_NUMPIECETIERS, MONTANT, SM_TELEPHONE,
                                 DATEJOURNEE, OP_CODEOPERATEUR, SIGNATURE, TYPEOPERATION
                                );

                            clsGestionSMSWSBLL clsGestionSMSWSBLL = new clsGestionSMSWSBLL();
                            bool ISSendSms = false;


                            // Notification depends on an agency-level decision, which is requested
                            // whether or not the posting succeeded.
                            ISSendSms = clsGestionSMSWSBLL.pvgDecisionEnvoiSMS(clsDonnee, AG_CODEAGENCE);
                            // Notifications go out only when the posting result is TRUE and the
                            // agency decision allows it.
                            if (Resultat[0].SL_RESULTAT == "TRUE" & ISSendSms)
                            {
                                // The SMS is sent only when a client phone number came back; an
                                // empty number skips it, while the e-mail below can still go out.
                                if (Resultat[0].CL_TELEPHONE != "")
                                {
                                    clsSmsoutWSBLL clsSmsoutWSBLL = new clsSmsoutWSBLL();
                                    clsParams Params = new clsParams();
                                    // Overrides the caller's SMS operation type with 0005 for this
                                    // notification. SL_LIBELLE1 on the returned result is set to C
                                    // before it is passed along.
                                    TE_CODESMSTYPEOPERATION = "0005";



                                    Resultat[0].SL_LIBELLE1 = "C";

                                    // MC_DATEPIECE from the posting result is parsed under the
                                    // French culture set at the start; the literal arguments are
                                    // fixed values for this call.
                                    Params = clsSmsoutWSBLL.pvgTraitementSms(clsDonnee, AG_CODEAGENCE,
                                        Resultat[0].PV_CODEPOINTVENTE, Resultat[0].CO_CODECOMPTE, Resultat[0].OB_NOMOBJET, Resultat[0].CL_TELEPHONE,
                                        OP_CODEOPERATEUR, System.DateTime.Parse(Resultat[0].MC_DATEPIECE), "", Resultat[0].CL_IDCLIENT,
                                        "", Resultat[0].SL_MESSAGECLIENT, TE_CODESMSTYPEOPERATION, "0", "01/01/1900",
                                         "0", "0",
                                        "N", "0", Resultat[0].SL_LIBELLE1, Resultat[0].SL_LIBELLE2);

                                    // The SMS API status is exposed separately in SL_RESULTATAPI
                                    // and SL_MESSAGEAPI. A FALSE status only appends the API text
                                    // to SL_MESSAGE and leaves SL_RESULTAT untouched, so the
                                    // posting is still reported as successful and finally does not
                                    // flag a failure.
                                    Resultat[0].SL_RESULTATAPI = Params.SL_RESULTAT;
                                    Resultat[0].SL_MESSAGEAPI = Params.SL_MESSAGE;
                                    if (Params.SL_RESULTAT == "FALSE") Resultat[0].SL_MESSAGE = Resultat[0].SL_MESSAGE + " " + Resultat[0].SL_MESSAGEAPI;

                                }

                                // The e-mail does not depend on the SMS outcome; it goes out
                                // whenever the client has an address. It is sent from the agency
                                // address and password in the result, with the object text as
                                // subject, the client message as body and no attachments.
                                if (Resultat[0].EJ_EMAIL != "")
                                {
                                    string MessageObjet = Resultat[0].SL_MESSAGEOBJET;
                                    string MessageCorps = Resultat[0].SL_MESSAGECLIENT + " ";
                                    string mailFrom = Resultat[0].AG_EMAIL;
                                    string mailFromPwd = Resultat[0].AG_EMAILMOTDEPASSE;
                                    string mailTo = Resultat[0].EJ_EMAIL;
                                    string attachmentFile1 = "";
                                    string attachmentFile2 = "";
                                    string attachmentFile3 = "";
                                    sendmail(MessageObjet, MessageCorps, mailFrom, mailFromPwd, mailTo, attachmentFile1, attachmentFile2, attachmentFile3);
                                }

                            }





                        }

                        catch (SqlException ex)
                        {
                            // A database error becomes a FALSE entry holding the exception text.
                            // Inserting it at index 0 makes it the returned entry even when the
                            // posting call had already filled the list.
                            clsResultatOperation1 ca = new clsResultatOperation1();
                            ca.SL_RESULTAT = "FALSE";
                            ca.SL_MESSAGE = ex.Message;
                            Resultat.Insert(0, ca);
                        }
                    catch (Exception ex)
                    {
                        // Any other exception is reported the same way. SqlException is caught
                        // first, since it also derives from Exception.
                        clsResultatOperation1 ca = new clsResultatOperation1();
                        ca.SL_RESULTAT = "FALSE";
                        ca.SL_MESSAGE = ex.Message;
                        Resultat.Insert(0, ca);
                    }
                    finally
                    {
                        // Retour is flagged false only when the entry about to be returned is
                        // FALSE. pvgTerminerTransaction receives the negation of that flag, so
                        // success and failure end the transaction with opposite values.
                        if (Resultat[0].SL_RESULTAT == "FALSE") Retour.SetValue(false);
                        clsDonnee.pvgTerminerTransaction(!Retour.OR_BOOLEEN);
                    }


                    // Returns the same entry the finally block inspected, so the value used to end
                    // the transaction and the reply agree.
                    return Resultat[0];

                }
            }
        }


        /// <summary>
        /// Runs a list of parameter sets one after another through pvgVersementTontine. Each item
        /// gets its own checks and its own transaction, and a failing item does not stop the ones
        /// after it.
        /// </summary>
        public clsResultatOperation1 pvgVersementTontineDiffere(List<clsParametreVersementdiffere> Objet)
        {

            // An empty list returns this fresh result unchanged.
            clsResultatOperation1 Resultat = new clsResultatOperation1();
            foreach (clsParametreVersementdiffere clsParametreVersementdiffere in Objet)
            {
                // A new clsDonnee per item gives each posting its own context on the shared field;
                // after the loop the field keeps the last item's instance.
                clsDonnee = new clsDonnee();

                // For example, item results TRUE, FALSE (A), TRUE, FALSE (B) leave A as the
                // response, while all TRUE results leave the last item's result.
                clsResultatOperation1 ResultatVersement = pvgVersementTontine(clsParametreVersementdiffere.DATEJOURNEE, clsParametreVersementdiffere.AG_CODEAGENCE, clsParametreVersementdiffere.TE_CODESMSTYPEOPERATION,
                clsParametreVersementdiffere.EJ_CODEEPARGNANTJOURNALIER, clsParametreVersementdiffere.CT_CODECARTE, clsParametreVersementdiffere.STICKER, clsParametreVersementdiffere.ST_STICKERCODE1, clsParametreVersementdiffere.ST_STICKERCODE2,
                clsParametreVersementdiffere.MC_NOMTIERS, clsParametreVersementdiffere.PI_CODEPIECE, clsParametreVersementdiffere.MC_NUMPIECETIERS, clsParametreVersementdiffere.MONTANT, clsParametreVersementdiffere.SM_TELEPHONE,
                clsParametreVersementdiffere.OP_CODEOPERATEUR, clsParametreVersementdiffere.SL_LOGIN, clsParametreVersementdiffere.SL_MOTDEPASSE, clsParametreVersementdiffere.SL_CLESESSION, clsParametreVersementdiffere.SL_VERSIONAPK, clsParametreVersementdiffere.SIGNATURE, clsParametreVersementdiffere.TYPEOPERATION,
                clsParametreVersementdiffere.TYPEOPERATEUR, clsParametreVersementdiffere.LG_CODELANGUE, clsParametreVersementdiffere.OS_MACADRESSE);
                //Le premier echec du lot reste la reponse
                if (Resultat.SL_RESULTAT != "FALSE") Resultat = ResultatVersement;

            }

            return Resultat;




        }


    }
}
