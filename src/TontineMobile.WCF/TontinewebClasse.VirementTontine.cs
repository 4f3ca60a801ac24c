/*
 * Runs a tontine transfer request from a mobile client. It checks required parameters in a fixed
 * order, opens a transaction on clsDonnee, validates the session key and licence, then drives
 * clsTontinewebWSBLL.pvgVirementTontine through successive operation types. When the first step
 * returns "TRUE" it continues with type "3", then "4", then a pvgVersementTontine deposit with
 * type "03", then a final type "5" step; each runs only if the one before returned "TRUE". Every
 * outcome is reported in one clsMiccomptewebResultat, and the finally block ends the transaction
 * according to whether that result ends as "FALSE".
 */
using TontineMobile.BOJ;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        /// Takes every value as a string and reports problems in the returned object instead of
        /// throwing. TYPEOPERATION decides which checks apply: "0" gets a transaction number
        /// generated here, while "3" and "4" need a caller-supplied VR_NUMEROTRANSACTION.
        /// DATEJOURNEE is only used after the first step succeeds, to date the later steps and the
        /// deposit.
        /// </summary>
        public clsMiccomptewebResultat pvgVirementTontine(string DATEJOURNEE, string AG_CODEAGENCE, string VR_NUMEROTRANSACTION, string CO_CODECOMPTE, string VR_MONTANTTRANSACTION, string EJ_CODEEPARGNANTJOURNALIER, string CT_CODECARTE, 
            string VR_NUMEROBORDEREAUSIG, string VR_NUMEROBORDEREAUTONTINE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string TYPEOPERATION, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            // Its OR_BOOLEEN is read in the finally block to decide how the transaction ends;
            // SetValue(false) is called on it only when the result is "FALSE".
            clsObjetRetour clsObjetRetour = new clsObjetRetour();

            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // Both settings are copied into clsDonnee before any business call, because every pvg
            // method below receives clsDonnee rather than clsObjetEnvoi for these values.
            clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;


            clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat(); 
            // These three placeholders go unchanged to the first pvgVirementTontine call. Later
            // steps each overwrite one with DATEJOURNEE: VR_DATERETRAIT for type "3",
            // VR_DATEECRITURE for type "4", CT_TYPECARTE for type "5". Once set, each value stays
            // set for the calls that follow.
            String CT_TYPECARTE = "01/01/1900";
            String VR_DATERETRAIT = "01/01/1900";
            String VR_DATEECRITURE = "01/01/1900";
            // Done before validation, so for type "0" any caller-supplied number is replaced and
            // the empty transaction number check below cannot trigger.
            if (TYPEOPERATION == "0")
                VR_NUMEROTRANSACTION = System.Guid.NewGuid().ToString();
            List<clsMiccomptewebResultat> clsMiccomptewebResultatA = new List<clsMiccomptewebResultat>();
            // The checks run top to bottom and the first empty value wins. A request missing both
            // SL_VERSIONAPK and LG_CODELANGUE reports only MSB0001. None of these branches opens a
            // transaction.
            if (String.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // Looks up the message for the code through pvgMobileSystemeException, here
                // possibly with an empty LG_CODELANGUE because that check comes later. The code,
                // result and message of the first list element are copied into the single result.
                clsMiccomptewebResultatA = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                clsMiccomptewebResultat.SL_CODEMESSAGE = clsMiccomptewebResultatA[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat.SL_RESULTAT = clsMiccomptewebResultatA[0].SL_RESULTAT;
                clsMiccomptewebResultat.SL_MESSAGE = clsMiccomptewebResultatA[0].SL_MESSAGE;
                return clsMiccomptewebResultat;
            }
            else if (String.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultatA = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                clsMiccomptewebResultat.SL_CODEMESSAGE = clsMiccomptewebResultatA[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat.SL_RESULTAT = clsMiccomptewebResultatA[0].SL_RESULTAT;
                clsMiccomptewebResultat.SL_MESSAGE = clsMiccomptewebResultatA[0].SL_MESSAGE;
                return clsMiccomptewebResultat;
            }
            else if (String.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultatA = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsMiccomptewebResultat.SL_CODEMESSAGE = clsMiccomptewebResultatA[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat.SL_RESULTAT = clsMiccomptewebResultatA[0].SL_RESULTAT;
                clsMiccomptewebResultat.SL_MESSAGE = clsMiccomptewebResultatA[0].SL_MESSAGE;
                return clsMiccomptewebResultat;
                }
            else if (String.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultatA = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                clsMiccomptewebResultat.SL_CODEMESSAGE = clsMiccomptewebResultatA[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat.SL_RESULTAT = clsMiccomptewebResultatA[0].SL_RESULTAT;
                clsMiccomptewebResultat.SL_MESSAGE = clsMiccomptewebResultatA[0].SL_MESSAGE;
                return clsMiccomptewebResultat;
            }
            else if (String.IsNullOrEmpty(TYPEOPERATION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultatA = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                clsMiccomptewebResultat.SL_CODEMESSAGE = clsMiccomptewebResultatA[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat.SL_RESULTAT = clsMiccomptewebResultatA[0].SL_RESULTAT;
                clsMiccomptewebResultat.SL_MESSAGE = clsMiccomptewebResultatA[0].SL_MESSAGE;
                return clsMiccomptewebResultat;
            }
            else if (String.IsNullOrEmpty(EJ_CODEEPARGNANTJOURNALIER) && TYPEOPERATION == "0")
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultatA = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                clsMiccomptewebResultat.SL_CODEMESSAGE = clsMiccomptewebResultatA[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat.SL_RESULTAT = clsMiccomptewebResultatA[0].SL_RESULTAT;
                clsMiccomptewebResultat.SL_MESSAGE = "Le client est obligatoire !!!";
                return clsMiccomptewebResultat;
            }
            else if (String.IsNullOrEmpty(CO_CODECOMPTE) && TYPEOPERATION == "0")
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultatA = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                clsMiccomptewebResultat.SL_CODEMESSAGE = clsMiccomptewebResultatA[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat.SL_RESULTAT = clsMiccomptewebResultatA[0].SL_RESULTAT;
                clsMiccomptewebResultat.SL_MESSAGE = "Le numéro du compte  est obligatoire !!!";
                return clsMiccomptewebResultat;
            }
            else if (String.IsNullOrEmpty(VR_MONTANTTRANSACTION) && TYPEOPERATION == "0")
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultatA = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                clsMiccomptewebResultat.SL_CODEMESSAGE = clsMiccomptewebResultatA[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat.SL_RESULTAT = clsMiccomptewebResultatA[0].SL_RESULTAT;
                clsMiccomptewebResultat.SL_MESSAGE = "Le montant  est obligatoire !!!";
                return clsMiccomptewebResultat;
            }
            else if (String.IsNullOrEmpty(CT_CODECARTE) && TYPEOPERATION == "0")
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultatA = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                clsMiccomptewebResultat.SL_CODEMESSAGE = clsMiccomptewebResultatA[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat.SL_RESULTAT = clsMiccomptewebResultatA[0].SL_RESULTAT;
                clsMiccomptewebResultat.SL_MESSAGE = "Le code de la carte  est obligatoire !!!";
                return clsMiccomptewebResultat;
            }
            else if (String.IsNullOrEmpty(VR_NUMEROTRANSACTION) && (TYPEOPERATION =="3" ||TYPEOPERATION=="4"))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultatA = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                clsMiccomptewebResultat.SL_CODEMESSAGE = clsMiccomptewebResultatA[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat.SL_RESULTAT = clsMiccomptewebResultatA[0].SL_RESULTAT;
                clsMiccomptewebResultat.SL_MESSAGE = "Le code de la transaction est obligatoire !!!";
                return clsMiccomptewebResultat;
            }
            else
            {
                try
                {
                    // The transaction is opened before the session and licence checks. Their early
                    // returns therefore pass through the finally block, which sees SL_RESULTAT
                    // "FALSE" and ends the transaction accordingly.
                    clsDonnee.pvgDemarrerTransaction();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    // Only the first element of the returned list is read. A result of exactly
                    // "FALSE" stops processing; any other value continues.
                    clsMiccomptewebResultatA = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "01");
                    if (clsMiccomptewebResultatA[0].SL_RESULTAT == "FALSE")
                    {
                        clsMiccomptewebResultat.SL_CODEMESSAGE = clsMiccomptewebResultatA[0].SL_CODEMESSAGE;
                        clsMiccomptewebResultat.SL_RESULTAT = clsMiccomptewebResultatA[0].SL_RESULTAT;
                        clsMiccomptewebResultat.SL_MESSAGE = clsMiccomptewebResultatA[0].SL_MESSAGE;
                        return clsMiccomptewebResultat;
                    }
                    // The licence is checked against OS_MACADRESSE, and only after the session
                    // check has passed.
                    clsMiccomptewebResultatA = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");
                    if (clsMiccomptewebResultatA[0].SL_RESULTAT == "FALSE")
                    {
                        clsMiccomptewebResultat.SL_CODEMESSAGE = clsMiccomptewebResultatA[0].SL_CODEMESSAGE;
                        clsMiccomptewebResultat.SL_RESULTAT = clsMiccomptewebResultatA[0].SL_RESULTAT;
                        clsMiccomptewebResultat.SL_MESSAGE = clsMiccomptewebResultatA[0].SL_MESSAGE;
                        return clsMiccomptewebResultat;
                    }

                    // First step, run with the caller's TYPEOPERATION. Its result is what the
                    // method returns unless a later step fails, and its SL_NUMEROTRANSACTION links
                    // all the later steps.
                    clsMiccomptewebResultat = clsTontinewebWSBLL.pvgVirementTontine(clsDonnee, AG_CODEAGENCE, VR_NUMEROTRANSACTION, CO_CODECOMPTE, VR_MONTANTTRANSACTION, EJ_CODEEPARGNANTJOURNALIER, CT_TYPECARTE, CT_CODECARTE, 
                        VR_DATERETRAIT, VR_DATEECRITURE,VR_NUMEROBORDEREAUSIG, VR_NUMEROBORDEREAUTONTINE, TYPEOPERATION);

                    // The follow-up chain starts whenever this step returns "TRUE", whatever the
                    // input type was. For example, an input of "3" runs type "3" twice. Any other
                    // answer goes straight to the finally block with this result.
                    if (clsMiccomptewebResultat.SL_RESULTAT == "TRUE")
                    {
                        clsMiccomptewebResultat clsMiccomptewebResultatRET = new clsMiccomptewebResultat();
                        // Second step, type "3". It reuses the transaction number returned by the
                        // first step and sets the withdrawal date to DATEJOURNEE.
                        TYPEOPERATION = "3";
                        VR_NUMEROTRANSACTION = clsMiccomptewebResultat.SL_NUMEROTRANSACTION;
                        VR_DATERETRAIT = DATEJOURNEE;
                        clsMiccomptewebResultatRET = clsTontinewebWSBLL.pvgVirementTontine(clsDonnee, AG_CODEAGENCE, VR_NUMEROTRANSACTION, CO_CODECOMPTE, VR_MONTANTTRANSACTION, EJ_CODEEPARGNANTJOURNALIER, CT_TYPECARTE, CT_CODECARTE,
                        VR_DATERETRAIT, VR_DATEECRITURE, VR_NUMEROBORDEREAUSIG, VR_NUMEROBORDEREAUTONTINE, TYPEOPERATION);
                        if (clsMiccomptewebResultatRET.SL_RESULTAT == "TRUE")
                        {
                            clsMiccomptewebResultat clsMiccomptewebResultatECR = new clsMiccomptewebResultat();
                            // Third step, type "4". The number again comes from the first step's
                            // result, not from the type "3" result, and the same number is also
                            // sent as VR_NUMEROBORDEREAUSIG.
                            TYPEOPERATION = "4";
                            VR_NUMEROTRANSACTION = clsMiccomptewebResultat.SL_NUMEROTRANSACTION;
                            VR_DATEECRITURE = DATEJOURNEE;
                            VR_NUMEROBORDEREAUSIG = clsMiccomptewebResultat.SL_NUMEROTRANSACTION;
                            clsMiccomptewebResultatECR = clsTontinewebWSBLL.pvgVirementTontine(clsDonnee, AG_CODEAGENCE, VR_NUMEROTRANSACTION, CO_CODECOMPTE, VR_MONTANTTRANSACTION, EJ_CODEEPARGNANTJOURNALIER, CT_TYPECARTE, CT_CODECARTE,
                            VR_DATERETRAIT, VR_DATEECRITURE, VR_NUMEROBORDEREAUSIG, VR_NUMEROBORDEREAUTONTINE, TYPEOPERATION);
                            // An answer other than "TRUE" here or in the type "3" step becomes the
                            // returned result. The finally block treats it as failed only if its
                            // SL_RESULTAT is exactly "FALSE".
                            if (clsMiccomptewebResultatECR.SL_RESULTAT == "TRUE")
                            {
                                // Fixed values for the deposit call. The deposited amount equals
                                // the transfer amount, and TYPEOPERATION is reassigned to the
                                // two-character "03" that pvgVersementTontine receives.
                                List<clsResultatOperation1> clsDetailEpargne = new List<clsResultatOperation1>();
                                String CT_CODECATEGORIETIERS = "16";
                                String VR_MILLE = "1";
                                String CP_ASSISTANT = "";
                                String CP_PROFESSION = "";
                                String CP_DOMICILE = "";
                                String TI_CODETITRE = "lm";
                                String CP_CONTACT = "";
                                String CP_CONJOINT = "";
                                String VR_MONTANTVERSEMENT = VR_MONTANTTRANSACTION;
                                String OP_CODEOPERATEUR = "";
                                String PV_CODEPOINTVENTE = "";
                                String EJ_IDEPARGNANTJOURNALIER = "";
                                String EJ_TELEPHONE = "";
                                String EJ_EMAIL = "";
                                String PI_CODEPIECE = "";
                                String EJ_NUMPIECE = "";
                                TYPEOPERATION = "03";

                                // Pads the saver code to eight digits before the lookup, so "123"
                                // becomes "00000123". A value that does not parse as a number
                                // throws, and the general catch turns that into a "FALSE" result.
                                EJ_CODEEPARGNANTJOURNALIER = String.Format("{0:00000000}", Double.Parse(EJ_CODEEPARGNANTJOURNALIER));

                                DataSet MyDataSet = new DataSet();
                                // OE_PARAM carries the lookup keys and is overwritten before the
                                // operator lookup, so each call sees only its own parameters.
                                clsObjetEnvoi.OE_PARAM =new string[] { AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER };
                                MyDataSet = clsTontinewebWSBLL.pvgChargerDansDataSetEPARGNANTJOURNALIER(clsDonnee, clsObjetEnvoi);
                                // With several rows, the identifier, telephone, e-mail and point
                                // of sale come from the last row, while PI_CODEPIECE and
                                // EJ_NUMPIECE keep the first non-empty value. With no rows they
                                // all stay empty.
                                foreach (DataRow dr in MyDataSet.Tables[0].Rows)
                                {
                                    EJ_IDEPARGNANTJOURNALIER = dr["EJ_IDEPARGNANTJOURNALIER"].ToString();
                                    EJ_TELEPHONE = dr["EJ_TELEPHONE"].ToString();
                                    EJ_EMAIL = dr["EJ_EMAIL"].ToString();
                                    PV_CODEPOINTVENTE = dr["PV_CODEPOINTVENTE"].ToString();
                                    if(String.IsNullOrEmpty(PI_CODEPIECE)) PI_CODEPIECE = dr["PI_CODEPIECE"].ToString();
                                    if (String.IsNullOrEmpty(EJ_NUMPIECE)) EJ_NUMPIECE = dr["EJ_NUMPIECE"].ToString();
                                }

                                DataSet MyDataSet1 = new DataSet();
                                clsObjetEnvoi.OE_PARAM =new string[] { PV_CODEPOINTVENTE};
                                // The operator is found by the point of sale read above. The last
                                // row wins, and no row leaves OP_CODEOPERATEUR empty for the
                                // deposit.
                                MyDataSet1 = clsTontinewebWSBLL.pvgChargerDansDataSetOperateurGestionnaire(clsDonnee, clsObjetEnvoi);
                                foreach (DataRow dr in MyDataSet1.Tables[0].Rows)
                                {
                                    OP_CODEOPERATEUR = dr["OP_CODEOPERATEUR"].ToString();
                                }

                                // Records the deposit. Its outcome is read from the first list
                                // element, whose NUMEROBORDEREAU feeds the final step.
                                clsDetailEpargne =
                                    clsTontinewebWSBLL.pvgVersementTontine(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, CT_CODECATEGORIETIERS, EJ_CODEEPARGNANTJOURNALIER, CT_CODECARTE, VR_MILLE,
                                    CP_ASSISTANT, CP_PROFESSION, CP_DOMICILE, TI_CODETITRE, PI_CODEPIECE, EJ_NUMPIECE, VR_MONTANTVERSEMENT, CP_CONTACT, DATEJOURNEE, OP_CODEOPERATEUR, CP_CONJOINT, TYPEOPERATION);

                                if (clsDetailEpargne[0].SL_RESULTAT == "TRUE")
                                {
                                    clsMiccomptewebResultat clsMiccomptewebResultatTON = new clsMiccomptewebResultat();
                                    // Final step, type "5". It sends DATEJOURNEE in CT_TYPECARTE
                                    // and the deposit slip number in VR_NUMEROBORDEREAUTONTINE.
                                    // Only a "FALSE" answer replaces the result, so success still
                                    // returns the first step's result.
                                    TYPEOPERATION = "5";
                                    VR_NUMEROTRANSACTION = clsMiccomptewebResultat.SL_NUMEROTRANSACTION;
                                    CT_TYPECARTE = DATEJOURNEE;
                                    VR_NUMEROBORDEREAUTONTINE = clsDetailEpargne[0].NUMEROBORDEREAU;
                                    clsMiccomptewebResultatTON = clsTontinewebWSBLL.pvgVirementTontine(clsDonnee, AG_CODEAGENCE, VR_NUMEROTRANSACTION, CO_CODECOMPTE, VR_MONTANTTRANSACTION, EJ_CODEEPARGNANTJOURNALIER, CT_TYPECARTE, CT_CODECARTE,
                                    VR_DATERETRAIT, VR_DATEECRITURE, VR_NUMEROBORDEREAUSIG, VR_NUMEROBORDEREAUTONTINE, TYPEOPERATION);
                                    if (clsMiccomptewebResultatTON.SL_RESULTAT == "FALSE")
                                        clsMiccomptewebResultat = clsMiccomptewebResultatTON;
                                }
                                else
                                {

                                    // The exception is caught at once and its text is not used.
                                    // This path copies the deposit's result and message, keeps the
                                    // first step's code message, and returns through the outer
                                    // finally.
                                    try
                                    {
                                        throw new Exception("Test Exception");
                                    }
                                    catch
                                    {
                                        clsMiccomptewebResultat.SL_RESULTAT = clsDetailEpargne[0].SL_RESULTAT;
                                        clsMiccomptewebResultat.SL_MESSAGE = clsDetailEpargne[0].SL_MESSAGE;
                                        return clsMiccomptewebResultat;
                                    }
                                }
                            }
                            else
                                clsMiccomptewebResultat = clsMiccomptewebResultatECR;
                        }
                        else
                            clsMiccomptewebResultat = clsMiccomptewebResultatRET;
                    }
                   
                }
                catch (SqlException ex)
                {
                    // Database errors and any other exception from the steps above, including a
                    // missing list element or row, become a "FALSE" result carrying the exception
                    // text. The caller never receives the exception itself.
                    clsMiccomptewebResultat.SL_RESULTAT = "FALSE";
                    clsMiccomptewebResultat.SL_MESSAGE = ex.Message;
                }
                catch(Exception e)
                {
                    clsMiccomptewebResultat.SL_RESULTAT = "FALSE";
                    clsMiccomptewebResultat.SL_MESSAGE = e.Message;
                }
                finally
                {
                    // Runs on every path through the try, including the early returns and the
                    // deposit-failure return. Only an exact "FALSE" calls SetValue(false).
                    if (clsMiccomptewebResultat.SL_RESULTAT == "FALSE")
                    {

                        clsObjetRetour.SetValue(false);
                    }
                    // The flag given to pvgTerminerTransaction is the negation of OR_BOOLEEN, so
                    // how the transaction ends follows the final result checked just above.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }
                // Returns one of three results: the first step's result after a full success, the
                // result of the first step that failed, or the result built from a caught
                // exception.
                return clsMiccomptewebResultat;
            }
        }
    }
}
