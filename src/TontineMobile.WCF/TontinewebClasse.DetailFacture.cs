/*
 * Handles one mobile request, chosen by TYPEOPERATION: it either creates a tontine invoice detail
 * and sends the customer a validation code, or confirms a pending operation by booking its detail
 * rows. Required parameters are checked first, with rules that depend on the operation type, and
 * each failure returns a message looked up by pvgMobileSystemeException without opening a
 * transaction. After that a transaction is opened on clsDonnee and the licence is checked. Types
 * "3" and "6" must also pass pvgValidationdeTOKEN. Types "3" and "4" book the pending rows, type
 * "6" first makes a mobile-money transfer and then books them, and every other type creates the
 * invoice detail; the finally block ends the transaction according to the result flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TontineMobile.BOJ;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        ///  Service de génération de la facture et impression du ticket
        /// </summary>
        /// <returns></returns>
        public clsMiccomptewebResultat pvgCreationDetailFacture(string DATEJOURNEE, string AG_CODEAGENCE, string NO_CODENATUREVIREMENT, string EJ_CODEEPARGNANTJOURNALIER, string CT_CODECARTE, string MI_CODEMISE, string STICKER, string ST_STICKERCODE1, string ST_STICKERCODE2, string MC_NOMTIERS, string PI_CODEPIECE, string MC_NUMPIECETIERS, string MONTANT, string SM_TELEPHONE, string OP_CODEOPERATEUR, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string TYPEOPERATION, string SIGNATURE, string TO_VALIDEROPERATIONENCOURS, string DT_NUMEROTRANSACTION, string TK_TOKEN, string SO_CODESOUSCRIPTION, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            // clsObjetRetour only carries the boolean read in the finally block, and this method
            // sets it explicitly only when the reply ends as FALSE.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // Two application settings are copied onto clsObjetEnvoi and onto clsDonnee before any
            // data call, so every business-layer call below runs with these values; a missing key
            // gives null, as ConfigurationManager.AppSettings returns for unknown keys.
            clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
            clsMiccomptewebResultat vpaResultat = new clsMiccomptewebResultat();
            if (string.IsNullOrEmpty(TO_VALIDEROPERATIONENCOURS)) TO_VALIDEROPERATIONENCOURS = "N";
            // Fixed inputs for the invoice detail built by pvgCreationDetailFacture in the final
            // branch; the three amount fields all take the MONTANT received, captured here before
            // any branch reassigns MONTANT.
            string RE_CODEREGLE = ".";
            string MC_NUMCOMPTETIERS = ".";
            string MC_RESTEAVERSERCALCULE = "1";
            string MC_MONTANT = MONTANT;
            string MC_RESTEAVERSERREEL = MONTANT;
            string MC_MONTANTMIN = MONTANT;
            string TP_CODETYPETIERS = "01";
            string MC_DATEEXPIRATIONPIECE = "01/01/1900";
            // The invoice call uses these copies instead of MC_NOMTIERS and MC_NUMPIECETIERS,
            // which the booking loops overwrite from detail rows; MC_NUMPIECETIERS1 may still be
            // filled from the saver record when the caller sent it empty.
            string MC_NOMTIERS1 = MC_NOMTIERS;
            string MC_NUMPIECETIERS1 = MC_NUMPIECETIERS;
            string MC_NUMTICKETOUCARNET = "";
            // Types "0", "5" and "7" always get a new GUID as transaction number, so any value the
            // caller sent for them is replaced, and the later presence check on
            // DT_NUMEROTRANSACTION never applies to them.
            if (TYPEOPERATION == "0" || TYPEOPERATION == "5" || TYPEOPERATION == "7")
                DT_NUMEROTRANSACTION = Guid.NewGuid().ToString();
            List<clsMiccomptewebResultat> clsMiccomptewebResultats = new List<clsMiccomptewebResultat>();
            // The checks run in a fixed order and the first missing value wins; each branch copies
            // code, result and message from the first item of the list returned by
            // pvgMobileSystemeException for the given message code. All these returns happen
            // before pvgDemarrerTransaction, so no transaction is opened or ended for a rejected
            // request.
            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                vpaResultat.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                vpaResultat.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                vpaResultat.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                return vpaResultat;
            }
            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                vpaResultat.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                vpaResultat.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                vpaResultat.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                return vpaResultat;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                vpaResultat.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                vpaResultat.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                vpaResultat.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                return vpaResultat;
            }
            else if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                vpaResultat.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                vpaResultat.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                vpaResultat.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                return vpaResultat;
            }
            else if (string.IsNullOrEmpty(TYPEOPERATION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                vpaResultat.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                vpaResultat.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                vpaResultat.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                return vpaResultat;
            }
            else if (string.IsNullOrEmpty(EJ_CODEEPARGNANTJOURNALIER) && (TYPEOPERATION == "0" || TYPEOPERATION == "7"))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                vpaResultat.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                vpaResultat.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                vpaResultat.SL_MESSAGE = "Le client est obligatoire !!!";
                return vpaResultat;
            }
            else if (string.IsNullOrEmpty(DT_NUMEROTRANSACTION) && (TYPEOPERATION == "3" || TYPEOPERATION == "4" || TYPEOPERATION == "6"))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                vpaResultat.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                vpaResultat.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                vpaResultat.SL_MESSAGE = "Le code de la transaction est obligatoire !!!";
                return vpaResultat;
            }
            else if (string.IsNullOrEmpty(TK_TOKEN) && (TYPEOPERATION == "3" || TYPEOPERATION == "6"))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                vpaResultat.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                vpaResultat.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                vpaResultat.SL_MESSAGE = "Le code de validation est obligatoire !!!";
                return vpaResultat;
            }
            else if (string.IsNullOrEmpty(SO_CODESOUSCRIPTION) && (TYPEOPERATION == "5" || TYPEOPERATION == "6"))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                vpaResultat.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                vpaResultat.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                vpaResultat.SL_MESSAGE = "Le code de souscription est obligatoire !!!";
                return vpaResultat;
            }
            else if (string.IsNullOrEmpty(SM_TELEPHONE) && (TYPEOPERATION == "0" || TYPEOPERATION == "5" || TYPEOPERATION == "6" || TYPEOPERATION == "7"))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                vpaResultat.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                vpaResultat.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                vpaResultat.SL_MESSAGE = "Le numéro de téléphone est obligatoire !!!";
                return vpaResultat;
            }

            // Everything from here runs inside one transaction on clsDonnee; every return inside
            // this try still passes through the finally block, which ends that transaction.
            try
            {
                clsDonnee.pvgDemarrerTransaction();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                // The licence check uses the MAC address; a FALSE first result is returned as is,
                // and because SL_RESULTAT is then FALSE the finally block handles the transaction
                // as a failure.
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");
                if (clsMiccomptewebResultats[0].SL_RESULTAT == "FALSE")
                {
                    vpaResultat.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                    vpaResultat.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                    vpaResultat.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                    return vpaResultat;
                }

                // The code check comes after the licence check; when it fails the looked-up
                // message is replaced by a fixed text saying the validation code is wrong.
                if (TYPEOPERATION == "3" || TYPEOPERATION == "6")
                {
                    clsMiccomptewebResultats = clsTontinewebWSBLL.pvgValidationdeTOKEN(clsDonnee, LG_CODELANGUE, DT_NUMEROTRANSACTION, TK_TOKEN, "01");
                    if (clsMiccomptewebResultats[0].SL_RESULTAT == "FALSE")
                    {
                        vpaResultat.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                        vpaResultat.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                        vpaResultat.SL_MESSAGE = "Le code de validation n'est pas correct !!!";
                        return vpaResultat;
                    }
                }

                // Types "3" and "4" confirm a pending operation: the detail rows for the agency
                // and transaction number are loaded, and an empty set ends the call with the
                // already-validated message before anything is booked.
                if (TYPEOPERATION == "3" || TYPEOPERATION == "4")
                {
                    DataSet DATASET_DETAILOPERATIONTONTINE1 = new DataSet();
                    clsObjetEnvoi.OE_PARAM = new string[] { AG_CODEAGENCE, DT_NUMEROTRANSACTION };
                    DATASET_DETAILOPERATIONTONTINE1 = clsTontinewebWSBLL.pvgChargerDansDataSetMOBILEDETAILOPERATIONTONTINE(clsDonnee, clsObjetEnvoi);
                    if (DATASET_DETAILOPERATIONTONTINE1.Tables[0].Rows.Count == 0)
                    {
                        vpaResultat.SL_CODEMESSAGE = "00";
                        vpaResultat.SL_RESULTAT = "FALSE";
                        vpaResultat.SL_MESSAGE = "L'opération à déjà été validée !!!";
                        return vpaResultat;
                    }
                    // Each detail row is booked separately through pvgVersementTontine; the row
                    // supplies the stake code, name, document type and number, unit price and
                    // operator, and the sticker fields are cleared. These values overwrite the
                    // method parameters, so each row replaces what the previous row set.
                    foreach (DataRow dr2 in DATASET_DETAILOPERATIONTONTINE1.Tables[0].Rows)
                    {

                        List<clsResultatOperation1> clsResultatOperation1 = new List<clsResultatOperation1>();
                        // A per-row copy of the nature code, so that setting it to "0005" for the
                        // SMS does not change the code used to book the next row.
                        string NO_CODENATUREVIREMENT1 = NO_CODENATUREVIREMENT;
                        MI_CODEMISE = dr2["MI_CODEMISE"].ToString();
                        STICKER = "";
                        ST_STICKERCODE1 = "";
                        ST_STICKERCODE2 = "";
                        MC_NOMTIERS = dr2["DT_NOMTIERS"].ToString();
                        PI_CODEPIECE = dr2["PI_CODEPIECE"].ToString();
                        MC_NUMPIECETIERS = dr2["DT_NUMPIECETIERS"].ToString();
                        // DT_PU goes through double.Parse and back to string with the current
                        // culture, so for example a stored 2500.00 is sent as 2500 when the
                        // culture uses a dot; a value that cannot be parsed throws and the catch
                        // block turns the reply into FALSE.
                        MONTANT = double.Parse(dr2["DT_PU"].ToString()).ToString();
                        // Only type "4" takes the card code from the row; type "3" keeps the card
                        // code sent by the caller.
                        if (TYPEOPERATION == "4") CT_CODECARTE = dr2["CT_CODECARTE"].ToString();
                        OP_CODEOPERATEUR = dr2["OP_CODEOPERATEUR"].ToString();
                        clsResultatOperation1 = clsTontinewebWSBLL.pvgVersementTontine(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, NO_CODENATUREVIREMENT1, EJ_CODEEPARGNANTJOURNALIER, CT_CODECARTE, MI_CODEMISE, STICKER, ST_STICKERCODE1, ST_STICKERCODE2, MC_NOMTIERS, PI_CODEPIECE, MC_NUMPIECETIERS, MONTANT, SM_TELEPHONE, DATEJOURNEE, OP_CODEOPERATEUR, SIGNATURE, TYPEOPERATION);
                        // The notification checks read the first item of the result list, while
                        // the status update and the reply fields use the current item dr1; with
                        // several items the reply ends with the last one.
                        foreach (clsResultatOperation1 dr1 in clsResultatOperation1)
                        {
                            // SMS and email go out only when the first result is TRUE and its
                            // ENVOISMS flag is "1"; an empty phone or email skips that channel
                            // alone.
                            if (clsResultatOperation1[0].SL_RESULTAT == "TRUE" && clsResultatOperation1[0].ENVOISMS == "1")
                            {
                                if (clsResultatOperation1[0].CL_TELEPHONE != "")
                                {
                                    clsSmsoutWSBLL clsSmsoutWSBLL = new clsSmsoutWSBLL();
                                    clsParams clsParams = new clsParams();
                                    NO_CODENATUREVIREMENT1 = "0005";
                                    clsResultatOperation1[0].SL_LIBELLE1 = "C";
                                    // DateTime.Parse of MC_DATEPIECE throws on a date it cannot
                                    // read, which ends the whole call as FALSE through the catch
                                    // block.
                                    clsParams = clsSmsoutWSBLL.pvgTraitementSms(clsDonnee, AG_CODEAGENCE, clsResultatOperation1[0].PV_CODEPOINTVENTE, clsResultatOperation1[0].CO_CODECOMPTE, clsResultatOperation1[0].OB_NOMOBJET, clsResultatOperation1[0].CL_TELEPHONE, OP_CODEOPERATEUR, DateTime.Parse(clsResultatOperation1[0].MC_DATEPIECE), "", clsResultatOperation1[0].CL_IDCLIENT, "", clsResultatOperation1[0].SL_MESSAGECLIENT, NO_CODENATUREVIREMENT1, "0", "01/01/1900", "0", "0", "N", "0", clsResultatOperation1[0].SL_LIBELLE1, clsResultatOperation1[0].SL_LIBELLE2);
                                    clsResultatOperation1[0].SL_RESULTATAPI = clsParams.SL_RESULTAT;
                                    clsResultatOperation1[0].SL_MESSAGEAPI = clsParams.SL_MESSAGE;
                                    // A FALSE answer from the SMS service does not undo the
                                    // booking; its message is appended to the booking message so
                                    // the caller sees both.
                                    if (clsParams.SL_RESULTAT == "FALSE")
                                        clsResultatOperation1[0].SL_MESSAGE = clsResultatOperation1[0].SL_MESSAGE + " " + clsResultatOperation1[0].SL_MESSAGEAPI;
                                }

                                if (clsResultatOperation1[0].EJ_EMAIL != "")
                                {
                                    string Objet = clsResultatOperation1[0].SL_MESSAGEOBJET;
                                    string Client = clsResultatOperation1[0].SL_MESSAGECLIENT + " ";
                                    string Emeteur = clsResultatOperation1[0].AG_EMAIL;
                                    string MotdepasseEmeteur = clsResultatOperation1[0].AG_EMAILMOTDEPASSE;
                                    string Recepteurs = clsResultatOperation1[0].EJ_EMAIL;
                                    string Fichierjoint1 = "";
                                    string Fichierjoint2 = "";
                                    string Fichierjoint3 = "";

                                    // The mail uses the agency sender address and password
                                    // returned with the booking result, the customer message as
                                    // body, and no attachments.
                                    sendmail(Objet, Client, Emeteur, MotdepasseEmeteur, Recepteurs, Fichierjoint1, Fichierjoint2, Fichierjoint3);
                                }

                            }

                            // A successful booking updates the status of the operation identified
                            // by agency and transaction number, with DATEJOURNEE as validation
                            // date, and copies the reprint data of the first result so it reaches
                            // the reply.
                            if (dr1.SL_RESULTAT == "TRUE")
                            {
                                clsMobiledetailoperationtontine MOBILEDETAILOPERATIONTONTINE = new clsMobiledetailoperationtontine();
                                MOBILEDETAILOPERATIONTONTINE.AG_CODEAGENCE = AG_CODEAGENCE;
                                MOBILEDETAILOPERATIONTONTINE.DT_DATEVALIDATION = DATEJOURNEE;
                                string[] OE_PARAM2 = new string[] { AG_CODEAGENCE, DT_NUMEROTRANSACTION };
                                clsTontinewebWSBLL.pvgUpdateStatutOperation(clsDonnee, MOBILEDETAILOPERATIONTONTINE, OE_PARAM2);
                                dr1.clsReeditions = clsResultatOperation1[0].clsReeditions;
                            }
                            // vpaResultat is overwritten for every item of every row, so the reply
                            // reflects the last booking processed.
                            vpaResultat.clsReeditions = dr1.clsReeditions;
                            vpaResultat.SL_CODEMESSAGE = dr1.SL_CODEMESSAGE;
                            vpaResultat.SL_RESULTAT = dr1.SL_RESULTAT;
                            vpaResultat.SL_MESSAGE = dr1.SL_MESSAGE;
                        }
                    }
                }
                else if (TYPEOPERATION == "6")
                {
                    DataSet DATASET_DETAILOPERATIONTONTINE1 = new DataSet();
                    DataSet DATASET_DETAILSOUSCRIPTIONOPERATIONTONTINE1 = new DataSet();
                    string SO_TELEPHONE = "";
                    string PY_CODEPOSTALE = "";
                    string URL = "";

                    clsObjetEnvoi.OE_PARAM = new string[] { AG_CODEAGENCE, DT_NUMEROTRANSACTION };
                    DATASET_DETAILOPERATIONTONTINE1 = clsTontinewebWSBLL.pvgChargerDansDataSetMOBILEDETAILOPERATIONTONTINE(clsDonnee, clsObjetEnvoi);
                    // An empty set ends the call with the already-validated message before any
                    // token or transfer request.
                    if (DATASET_DETAILOPERATIONTONTINE1.Tables[0].Rows.Count == 0)
                    {
                        vpaResultat.SL_CODEMESSAGE = "00";
                        vpaResultat.SL_RESULTAT = "FALSE";
                        vpaResultat.SL_MESSAGE = "L'opération à déjà été validée !!!";
                        return vpaResultat;
                    }

                    // This pass only reads the rows and books nothing; afterwards MONTANT holds
                    // the DT_PU of the last row, which becomes the base amount for the fee
                    // calculation.
                    foreach (DataRow dr2 in DATASET_DETAILOPERATIONTONTINE1.Tables[0].Rows)
                    {
                        List<clsResultatOperation1> clsResultatOperation1 = new List<clsResultatOperation1>();
                        string NO_CODENATUREVIREMENT1 = NO_CODENATUREVIREMENT;
                        MI_CODEMISE = dr2["MI_CODEMISE"].ToString();
                        STICKER = "";
                        ST_STICKERCODE1 = "";
                        ST_STICKERCODE2 = "";
                        MC_NOMTIERS = dr2["DT_NOMTIERS"].ToString();
                        PI_CODEPIECE = dr2["PI_CODEPIECE"].ToString();
                        MC_NUMPIECETIERS = dr2["DT_NUMPIECETIERS"].ToString();
                        MONTANT = double.Parse(dr2["DT_PU"].ToString()).ToString();
                    }

                    // The subscription lookup by agency and subscription code gives the phone and
                    // prefix that receive the transfer; with several rows the last one wins, and
                    // with none both stay empty.
                    clsObjetEnvoi.OE_PARAM = new string[] { AG_CODEAGENCE, SO_CODESOUSCRIPTION };
                    DATASET_DETAILSOUSCRIPTIONOPERATIONTONTINE1 = clsTontinewebWSBLL.pvgChargerDansDataSetMOBILEDETAILSOUSCRIPTIONOPERATIONTONTINE(clsDonnee, clsObjetEnvoi);
                    foreach (DataRow dr2 in DATASET_DETAILSOUSCRIPTIONOPERATIONTONTINE1.Tables[0].Rows)
                    {
                        SO_TELEPHONE = dr2["SO_TELEPHONE"].ToString();
                        PY_CODEPOSTALE = dr2["PY_CODEPOSTALE"].ToString();
                    }

                    List<clsCinetpay> clsCinetpays = new List<clsCinetpay>();
                    clsCinetpaytoken CinetpayID_Password = new clsCinetpaytoken();

                    clsParametreWSBLL clsParametreWSBLL = new clsParametreWSBLL();
                    clsObjetEnvoi clsObjetEnvoi_ = new clsObjetEnvoi();
                    clsAgence clsAgence = new clsAgence();

                    clsParametreWSBLL = new clsParametreWSBLL();
                    clsObjetEnvoi_ = new clsObjetEnvoi();
                    string[] OE_PARAM = new string[] { AG_CODEAGENCE };
                    clsObjetEnvoi_.OE_PARAM = OE_PARAM;
                    // pvgTableLabelAgenceCrypter returns the agency record keyed by agency code;
                    // its API password, API key and notification URL drive the token request and
                    // the transfer.
                    clsAgence = clsParametreWSBLL.pvgTableLabelAgenceCrypter(clsDonnee, clsObjetEnvoi_);
                    CinetpayID_Password.Password = clsAgence.AG_CINETAPIPWD;
                    CinetpayID_Password.Apikey = clsAgence.AG_CINETAPIKEY;
                    URL = clsAgence.AG_CINETURLNOTIFICATIONTONTINE;

                    // When CheckForInternetConnection reports false the call returns a FALSE
                    // result before any token is requested, and the finally block then ends the
                    // transaction.
                    if (!CheckForInternetConnection())
                    {
                        vpaResultat.SL_CODEMESSAGE = "00";
                        vpaResultat.SL_RESULTAT = "FALSE";
                        vpaResultat.SL_MESSAGE = "La connexion internet n'est pas disponible !!!";
                        try
                        {
                            throw new Exception("La connexion internet n'est pas disponible !!!");
                        }
                        catch
                        {
                            return vpaResultat;
                        }
                    }

                    // pvgDemendetoken exchanges the agency password and key for a token; an empty
                    // list ends the call as FALSE, and otherwise the data of the first item holds
                    // the token used by the balance and transfer calls.
                    clsCinetpays = pvgDemendetoken(CinetpayID_Password);
                    if (clsCinetpays.Count == 0)
                    {
                        vpaResultat.SL_CODEMESSAGE = "00";
                        vpaResultat.SL_RESULTAT = "FALSE";
                        vpaResultat.SL_MESSAGE = "La demande de token a échoué !!!";
                        try
                        {
                            throw new Exception("Test Exception");
                        }
                        catch
                        {
                            return vpaResultat;
                        }
                    }

                    List<clsCinetpayMoneyContac> clsCinetpayMoneyContacs = new List<clsCinetpayMoneyContac>();
                    clsCinetpayMoneyContac clsCinetpayMoneyContac = new clsCinetpayMoneyContac();
                    List<clsDataTransferts> clsDataTransferts = new List<clsDataTransferts>();
                    clsDataToken clsDataToken = new clsDataToken();
                    clsDataToken = clsCinetpays[0].data;
                    List<clsCommissioncinetpay> clsCommissioncinetpays = new List<clsCommissioncinetpay>();
                    // The amount sent is not MONTANT itself but SL_MONTANT of the first item
                    // returned by the fee calculation, which receives MONTANT as its base.
                    clsCommissioncinetpays = clsTontinewebWSBLL.pvgCommissioncinetpay(clsDonnee, MONTANT.ToString(), "0", "", "02", "FR");

                    clsCinetpayMoneyContac = new clsCinetpayMoneyContac();
                    // One transfer request is built: prefix and phone from the subscription, the
                    // fee-adjusted amount, the transaction number as client transaction id so the
                    // transfer is tied to the pending operation, and the agency notification URL.
                    clsCinetpayMoneyContac.prefix = PY_CODEPOSTALE;
                    clsCinetpayMoneyContac.phone = SO_TELEPHONE;
                    clsCinetpayMoneyContac.amount = clsCommissioncinetpays[0].SL_MONTANT.ToString();
                    clsCinetpayMoneyContac.client_transaction_id = DT_NUMEROTRANSACTION;
                    clsCinetpayMoneyContac.notify_url = URL;
                    clsCinetpayMoneyContacs.Add(clsCinetpayMoneyContac);
                    // Connectivity is checked again just before the balance request, with the same
                    // FALSE reply when it is missing.
                    if (!CheckForInternetConnection())
                    {
                        vpaResultat.SL_CODEMESSAGE = "00";
                        vpaResultat.SL_RESULTAT = "FALSE";
                        vpaResultat.SL_MESSAGE = "La connexion internet n'est pas disponible !!!";
                        try
                        {
                            throw new Exception("La connexion internet n'est pas disponible !!!");
                        }
                        catch
                        {
                            return vpaResultat;
                        }
                    }

                    clsSoldecompteTransfertCinetpay clsSoldecompteTransfertCinetpay1 = new clsSoldecompteTransfertCinetpay();
                    // The balance request uses the token; a null answer ends the call as FALSE
                    // before the amount comparison reads its data.
                    clsSoldecompteTransfertCinetpay1 = pvgSOLDE_COMPTE_TRANSFERT_CINET_PAY(clsDataToken.token);
                    if (clsSoldecompteTransfertCinetpay1 == null)
                    {
                        vpaResultat.SL_CODEMESSAGE = "00";
                        vpaResultat.SL_RESULTAT = "FALSE";
                        vpaResultat.SL_MESSAGE = "Echec du service de vérification du solde du compte de transfert (00) !!!";
                        try
                        {
                            throw new Exception("Echec du service de vérification du solde du compte de transfert (00) !!!");
                        }
                        catch
                        {
                            return vpaResultat;
                        }
                    }
                    // Both values go through double.Parse: for example an amount of 10200 against
                    // an available 10000 gives 10200 > 10000, so the call returns the
                    // insufficient-balance reply before any transfer is sent; a non-numeric value
                    // throws and is reported by the catch block.
                    if (double.Parse(clsCinetpayMoneyContacs[0].amount) > double.Parse(clsSoldecompteTransfertCinetpay1.data.available))
                    {
                        vpaResultat.SL_CODEMESSAGE = "00";
                        vpaResultat.SL_RESULTAT = "FALSE";
                        vpaResultat.SL_MESSAGE = "Le solde du compte de transfert est insuffisant (00) !!!";
                        try
                        {
                            throw new Exception("Le solde du compte de transfert est insuffisant (00) !!!");
                        }
                        catch
                        {
                            return vpaResultat;
                        }
                    }

                    // pvgAddTransfert submits the request list with the token; an empty answer
                    // ends the call as FALSE, and otherwise only the message of the first item
                    // decides what follows.
                    clsDataTransferts = pvgAddTransfert(clsCinetpayMoneyContacs, clsDataToken);
                    if (clsDataTransferts.Count == 0)
                    {
                        vpaResultat.SL_CODEMESSAGE = "00";
                        vpaResultat.SL_RESULTAT = "FALSE";
                        vpaResultat.SL_MESSAGE = "Echec du service de transfert (00) !!!";
                        try
                        {
                            throw new Exception("Echec du service de transfert (00) !!!");
                        }
                        catch
                        {
                            return vpaResultat;
                        }
                    }

                    // Only the exact text OPERATION_SUCCES leads to booking; any other message
                    // goes to the else branch, which returns FALSE and books nothing.
                    if (clsDataTransferts[0].message == "OPERATION_SUCCES")
                    {

                        if (TYPEOPERATION == "6")
                        {

                            // The detail rows are loaded again after the transfer; an empty set
                            // here returns the already-validated reply.
                            DATASET_DETAILOPERATIONTONTINE1 = new DataSet();
                            clsObjetEnvoi.OE_PARAM = new string[] { AG_CODEAGENCE, DT_NUMEROTRANSACTION };
                            DATASET_DETAILOPERATIONTONTINE1 = clsTontinewebWSBLL.pvgChargerDansDataSetMOBILEDETAILOPERATIONTONTINE(clsDonnee, clsObjetEnvoi);
                            if (DATASET_DETAILOPERATIONTONTINE1.Tables[0].Rows.Count == 0)
                            {
                                vpaResultat.SL_CODEMESSAGE = "00";
                                vpaResultat.SL_RESULTAT = "FALSE";
                                vpaResultat.SL_MESSAGE = "L'opération à déjà été validée !!!";
                                return vpaResultat;
                            }
                            // Each row is booked as in the types "3" and "4" branch, except that
                            // the caller's card code is always kept and the reprint data is not
                            // copied into the reply.
                            foreach (DataRow dr2 in DATASET_DETAILOPERATIONTONTINE1.Tables[0].Rows)
                            {
                                List<clsResultatOperation1> clsResultatOperation1 = new List<clsResultatOperation1>();
                                string NO_CODENATUREVIREMENT1 = NO_CODENATUREVIREMENT;
                                MI_CODEMISE = dr2["MI_CODEMISE"].ToString();
                                STICKER = "";
                                ST_STICKERCODE1 = "";
                                ST_STICKERCODE2 = "";
                                MC_NOMTIERS = dr2["DT_NOMTIERS"].ToString();
                                PI_CODEPIECE = dr2["PI_CODEPIECE"].ToString();
                                MC_NUMPIECETIERS = dr2["DT_NUMPIECETIERS"].ToString();
                                MONTANT = double.Parse(dr2["DT_PU"].ToString()).ToString();
                                OP_CODEOPERATEUR = dr2["OP_CODEOPERATEUR"].ToString();
                                clsResultatOperation1 = clsTontinewebWSBLL.pvgVersementTontine(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, NO_CODENATUREVIREMENT1, EJ_CODEEPARGNANTJOURNALIER, CT_CODECARTE, MI_CODEMISE, STICKER, ST_STICKERCODE1, ST_STICKERCODE2, MC_NOMTIERS, PI_CODEPIECE, MC_NUMPIECETIERS, MONTANT, SM_TELEPHONE, DATEJOURNEE, OP_CODEOPERATEUR, SIGNATURE, TYPEOPERATION);
                                foreach (clsResultatOperation1 dr1 in clsResultatOperation1)
                                {
                                    // Same notification rules as above: first result TRUE with
                                    // ENVOISMS "1", then SMS and mail each only when their address
                                    // is not empty.
                                    if (clsResultatOperation1[0].SL_RESULTAT == "TRUE" && clsResultatOperation1[0].ENVOISMS == "1")
                                    {
                                        if (clsResultatOperation1[0].CL_TELEPHONE != "")
                                        {
                                            clsSmsoutWSBLL clsSmsoutWSBLL = new clsSmsoutWSBLL();
                                            clsParams clsParams = new clsParams();
                                            NO_CODENATUREVIREMENT1 = "0005";
                                            clsResultatOperation1[0].SL_LIBELLE1 = "C";
                                            clsParams = clsSmsoutWSBLL.pvgTraitementSms(clsDonnee, AG_CODEAGENCE, clsResultatOperation1[0].PV_CODEPOINTVENTE, clsResultatOperation1[0].CO_CODECOMPTE, clsResultatOperation1[0].OB_NOMOBJET, clsResultatOperation1[0].CL_TELEPHONE, OP_CODEOPERATEUR, DateTime.Parse(clsResultatOperation1[0].MC_DATEPIECE), "", clsResultatOperation1[0].CL_IDCLIENT, "", clsResultatOperation1[0].SL_MESSAGECLIENT, NO_CODENATUREVIREMENT1, "0", "01/01/1900", "0", "0", "N", "0", clsResultatOperation1[0].SL_LIBELLE1, clsResultatOperation1[0].SL_LIBELLE2);
                                            clsResultatOperation1[0].SL_RESULTATAPI = clsParams.SL_RESULTAT;
                                            clsResultatOperation1[0].SL_MESSAGEAPI = clsParams.SL_MESSAGE;
                                            if (clsParams.SL_RESULTAT == "FALSE")
                                                clsResultatOperation1[0].SL_MESSAGE = clsResultatOperation1[0].SL_MESSAGE + " " + clsResultatOperation1[0].SL_MESSAGEAPI;
                                        }

                                        if (clsResultatOperation1[0].EJ_EMAIL != "")
                                        {
                                            string Objet = clsResultatOperation1[0].SL_MESSAGEOBJET;
                                            string Client = clsResultatOperation1[0].SL_MESSAGECLIENT + " ";
                                            string Emeteur = clsResultatOperation1[0].AG_EMAIL;
                                            string MotdepasseEmeteur = clsResultatOperation1[0].AG_EMAILMOTDEPASSE;
                                            string Recepteurs = clsResultatOperation1[0].EJ_EMAIL;
                                            string Fichierjoint1 = "";
                                            string Fichierjoint2 = "";
                                            string Fichierjoint3 = "";
                                            sendmail(Objet, Client, Emeteur, MotdepasseEmeteur, Recepteurs, Fichierjoint1, Fichierjoint2, Fichierjoint3);
                                        }

                                    }

                                    // A successful booking marks the operation with the agency and
                                    // DATEJOURNEE as validation date, keyed by agency and
                                    // transaction number.
                                    if (dr1.SL_RESULTAT == "TRUE")
                                    {
                                        clsMobiledetailoperationtontine MOBILEDETAILOPERATIONTONTINE = new clsMobiledetailoperationtontine();
                                        MOBILEDETAILOPERATIONTONTINE.AG_CODEAGENCE = AG_CODEAGENCE;
                                        MOBILEDETAILOPERATIONTONTINE.DT_DATEVALIDATION = DATEJOURNEE;
                                        string[] OE_PARAM2 = new string[] { AG_CODEAGENCE, DT_NUMEROTRANSACTION };
                                        clsTontinewebWSBLL.pvgUpdateStatutOperation(clsDonnee, MOBILEDETAILOPERATIONTONTINE, OE_PARAM2);
                                    }

                                    // The reply is overwritten for each booking, so it carries the
                                    // last item of the last row.
                                    vpaResultat.SL_CODEMESSAGE = dr1.SL_CODEMESSAGE;
                                    vpaResultat.SL_RESULTAT = dr1.SL_RESULTAT;
                                    vpaResultat.SL_MESSAGE = dr1.SL_MESSAGE;
                                }
                            }

                        }
                    }
                    else
                    {
                        // Reached when the transfer answer is not OPERATION_SUCCES; the FALSE
                        // result makes the finally block handle the transaction as a failure.
                        vpaResultat.SL_CODEMESSAGE = "00";
                        vpaResultat.SL_RESULTAT = "FALSE";
                        vpaResultat.SL_MESSAGE = "La connexion internet n'est pas disponible (00) !!!";
                        try
                        {
                            throw new Exception("Le service n'est pas disponible (00) !!!");
                        }
                        catch
                        {
                            return vpaResultat;
                        }
                    }
                }
                else
                {
                    // Final branch for types "0", "5", "7" and any other value that passed the
                    // checks; TYPECNAME "01" is passed to pvgDemandeToken.
                    string TYPECNAME = "01";
                    string EJ_IDEPARGNANTJOURNALIER = "";
                    string EJ_TELEPHONE = "";
                    string EJ_EMAIL = "";
                    // A code that isDigit accepts is padded to eight digits through double.Parse
                    // and the 00000000 format, for example "123" becomes "00000123"; any other
                    // code is used as sent.
                    if (clsChaineCaractere.ClasseChaineCaractere.isDigit(EJ_CODEEPARGNANTJOURNALIER))
                        EJ_CODEEPARGNANTJOURNALIER = string.Format("{0:00000000}", double.Parse(EJ_CODEEPARGNANTJOURNALIER));
                    DataSet DJ_EPARGNANTJOURNALIER1 = new DataSet();
                    clsObjetEnvoi.OE_PARAM = new string[] { AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER };
                    // The saver lookup by agency and padded code supplies the ID, phone and email,
                    // and fills the document type and number only when the request left them
                    // empty; with several rows the last one wins, and with none the ID, phone and
                    // email stay empty.
                    DJ_EPARGNANTJOURNALIER1 = clsTontinewebWSBLL.pvgChargerDansDataSetEPARGNANTJOURNALIER(clsDonnee, clsObjetEnvoi);
                    foreach (DataRow dr2 in DJ_EPARGNANTJOURNALIER1.Tables[0].Rows)
                    {
                        EJ_IDEPARGNANTJOURNALIER = dr2["EJ_IDEPARGNANTJOURNALIER"].ToString();
                        EJ_TELEPHONE = dr2["EJ_TELEPHONE"].ToString();
                        EJ_EMAIL = dr2["EJ_EMAIL"].ToString();
                        if (string.IsNullOrEmpty(PI_CODEPIECE)) PI_CODEPIECE = dr2["PI_CODEPIECE"].ToString();
                        if (string.IsNullOrEmpty(MC_NUMPIECETIERS1)) MC_NUMPIECETIERS1 = dr2["EJ_NUMPIECE"].ToString();
                    }

                    clsHttoken clsHttoken = new clsHttoken();
                    // pvgDemandeToken receives the caller's TK_TOKEN and the saver ID; the code it
                    // returns in clsHttoken.TK_TOKEN is the one stored with the invoice and sent
                    // to the customer.
                    clsHttoken = clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, AG_CODEAGENCE, TK_TOKEN, TYPECNAME, EJ_IDEPARGNANTJOURNALIER, "0");
                    // The invoice result becomes the reply; for types "0", "5" and "7" the
                    // transaction number passed here is the GUID generated above.
                    vpaResultat = clsTontinewebWSBLL.pvgCreationDetailFacture(clsDonnee, AG_CODEAGENCE, DT_NUMEROTRANSACTION, MC_NUMTICKETOUCARNET, RE_CODEREGLE, MC_NUMCOMPTETIERS, MC_RESTEAVERSERCALCULE, MC_MONTANT, MC_RESTEAVERSERREEL, MC_MONTANTMIN, TP_CODETYPETIERS, EJ_CODEEPARGNANTJOURNALIER, NO_CODENATUREVIREMENT, MC_DATEEXPIRATIONPIECE, PI_CODEPIECE, MI_CODEMISE, CT_CODECARTE, MC_NOMTIERS1, MC_NUMPIECETIERS1, SO_CODESOUSCRIPTION, clsHttoken.TK_TOKEN, OP_CODEOPERATEUR, TYPEOPERATION);
                    // The code is sent only when both the invoice and the token request return
                    // TRUE, and never for type "7", which creates the invoice without notifying.
                    if (vpaResultat.SL_RESULTAT == "TRUE")
                    {
                        if (clsHttoken.SL_RESULTAT == "TRUE")
                        {
                            if (EJ_TELEPHONE != "" && TYPEOPERATION != "7")
                            {
                                clsSmsoutWSBLL clsSmsoutWSBLL = new clsSmsoutWSBLL();
                                clsParams clsParams = new clsParams();
                                string NO_CODENATUREVIREMENT1 = "0005";
                                string SL_LIBELLE1 = "C";
                                string SL_LIBELLE2 = "";
                                vpaResultat.SL_MESSAGECLIENT = "Merci de bien vouloir recevoir votre code de validation : " + clsHttoken.TK_TOKEN;
                                // DateTime.Parse of DATEJOURNEE runs after the invoice call, so a
                                // date it cannot read throws here and the catch block turns the
                                // reply into FALSE, which the finally block then treats as a
                                // failure.
                                clsParams = clsSmsoutWSBLL.pvgTraitementSms(clsDonnee, AG_CODEAGENCE, vpaResultat.PV_CODEPOINTVENTE, vpaResultat.CO_CODECOMPTE, vpaResultat.OB_NOMOBJET, EJ_TELEPHONE, OP_CODEOPERATEUR, DateTime.Parse(DATEJOURNEE), "", vpaResultat.CL_IDCLIENT, "", vpaResultat.SL_MESSAGECLIENT, NO_CODENATUREVIREMENT1, "0", "01/01/1900", "0", "0", "N", "0", SL_LIBELLE1, SL_LIBELLE2);
                                vpaResultat.SL_RESULTATAPI = clsParams.SL_RESULTAT;
                                vpaResultat.SL_MESSAGEAPI = clsParams.SL_MESSAGE;
                                // A FALSE answer from the SMS service keeps the invoice result but
                                // appends the service message to the reply message.
                                if (clsParams.SL_RESULTAT == "FALSE")
                                    vpaResultat.SL_MESSAGE = vpaResultat.SL_MESSAGE + " " + vpaResultat.SL_MESSAGEAPI;
                            }

                            if (EJ_EMAIL != "" && TYPEOPERATION != "7")
                            {
                                string Emeteur = "";
                                string MotdepasseEmeteur = "";
                                DJ_EPARGNANTJOURNALIER1 = new DataSet();
                                clsObjetEnvoi.OE_PARAM = new string[] { AG_CODEAGENCE };
                                // The sender address and password come from the agency table, with
                                // the last row winning; the saver dataset variable is reused to
                                // hold it.
                                DJ_EPARGNANTJOURNALIER1 = clsTontinewebWSBLL.pvgChargerDansDataSetAgence(clsDonnee, clsObjetEnvoi);
                                foreach (DataRow dr2 in DJ_EPARGNANTJOURNALIER1.Tables[0].Rows)
                                {
                                    Emeteur = dr2["AG_EMAIL"].ToString();
                                    MotdepasseEmeteur = dr2["AG_EMAILMOTDEPASSE"].ToString();
                                }

                                string Objet = "Code de validation";
                                // The mail body is the same text as the SMS, ending with the code
                                // from pvgDemandeToken.
                                string Client = "Merci de bien vouloir recevoir votre code de validation : " + clsHttoken.TK_TOKEN;
                                string Recepteurs = EJ_EMAIL;
                                string Fichierjoint1 = "";
                                string Fichierjoint2 = "";
                                string Fichierjoint3 = "";

                                sendmail(Objet, Client, Emeteur, MotdepasseEmeteur, Recepteurs, Fichierjoint1, Fichierjoint2, Fichierjoint3);
                            }
                        }
                    }

                }

            }
            catch (System.Data.SqlClient.SqlException e)
            {
                // SQL errors and any other exception are handled alike: the reply becomes FALSE
                // with the exception message, and SL_CODEMESSAGE keeps whatever value it already
                // had.
                vpaResultat.SL_RESULTAT = "FALSE";
                vpaResultat.SL_MESSAGE = e.Message;
            }
            catch (Exception e)
            {
                vpaResultat.SL_RESULTAT = "FALSE";
                vpaResultat.SL_MESSAGE = e.Message;
            }
            finally
            {
                // A FALSE reply sets the flag to false, so pvgTerminerTransaction receives true;
                // for any other reply it receives the negation of the value clsObjetRetour holds
                // by default, since nothing else in this method sets it.
                if (vpaResultat.SL_RESULTAT == "FALSE")
                {
                    clsObjetRetour.SetValue(false);
                }
                clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
            }
            // For types "3", "4" and "6" the reply fields come from the last booking processed;
            // for the other types they come from the invoice call plus any appended SMS message.
            return vpaResultat;
        }
    }
}
