/*
 * Handles two service calls: reissuing a piece identified by agency, piece date and piece number,
 * and listing a client's carnets. Both methods check their parameters in a fixed order. The first
 * missing or malformed value returns a one-item list whose code, result and message come from
 * pvgMobileSystemeException. Once every check passes, each method sets clsDonnee's key and user
 * from AppSettings, opens a transaction, and validates the session key and then the device licence
 * before calling the business layer. The finally block ends the transaction with a flag taken from
 * ObjetRetour. For the reissue with TYPEOPERATION "02", a TRUE result is also sent to the client
 * by SMS, or by email when the contact contains "@". Callers read success from SL_RESULTAT ("TRUE"
 * or "FALSE") on the first item of the returned list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Web;
using System.Windows.Forms;
using System.Data.SqlClient;
using Microsoft.VisualBasic;
using System.Configuration;

using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;
using TontineMobile.WSBLL;
using WEB.WSTOOLS;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net.Mail;
using System.ServiceModel.Activation;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {

        /// <summary>
        /// Procedure pour réedition 
        /// </summary>
        /// <param name="DATEJOURNEE"></param>
        /// <param name="AG_CODEAGENCE"></param>
        /// <param name="MC_DATEPIECE"></param>
        /// <param name="MC_NUMPIECE"></param>
        /// <param name="CL_TELEPHONE"></param>
        /// <param name="TYPEOPERATION"></param>
        /// <param name="SL_LOGIN"></param>
        /// <param name="SL_MOTDEPASSE"></param>
        /// <param name="SL_CLESESSION"></param>
        /// <param name="SL_VERSIONAPK"></param>
        /// <param name="LG_CODELANGUE"></param>
        /// <param name="OS_MACADRESSE"></param>
        /// <returns></returns>
        public List<clsReedition> pvgReedition(string DATEJOURNEE, string AG_CODEAGENCE, string MC_DATEPIECE, string MC_NUMPIECE, string CL_TELEPHONE, string TYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE,string OS_MACADRESSE)
        {
            // Every reply is a list whose first item carries SL_RESULTAT, SL_CODEMESSAGE and
            // SL_MESSAGE. Each guard below returns as soon as its check fails, so the order of the
            // checks decides which message a caller sees when several parameters are bad.
            // ObjetRetour is only read in the finally block, where it chooses the argument passed
            // to pvgTerminerTransaction.
            clsObjetRetour ObjetRetour = new clsObjetRetour();
            clsObjetEnvoi ObjetEnvoi = new clsObjetEnvoi();
            List<clsReedition> olsReedition = new List<clsReedition>();
            // This single item is reused for whichever error is returned: a failed guard, a failed
            // session or licence validation, or a caught exception.
            clsReedition oclsReedition = new clsReedition();
            List<clsMiccomptewebResultat> olsMiccomptewebResultat = new List<clsMiccomptewebResultat>();

            // Making sure the operation
            if (String.IsNullOrEmpty(TYPEOPERATION))
                TYPEOPERATION = "01";
            // TYPEOPERATION has just been given "01" when it was empty, so an omitted type acts as
            // a reissue that sends neither SMS nor email, because only "02" does. The language is
            // the first value checked, and the message lookup still receives the empty
            // LG_CODELANGUE.
            if (String.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                // This key comes from a freshly built ObjetEnvoi. AppSettings are read only later,
                // at the start of the try block.
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                // pvgMobileSystemeException turns a message code into a result list, and only its
                // first entry is copied onto the reply.
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                oclsReedition.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oclsReedition.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                oclsReedition.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                olsReedition.Add(oclsReedition);
                return olsReedition;
            }
            else if (String.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                // A missing MAC address returns MSB0241. The address is needed later for the
                // licence check inside the transaction.
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                oclsReedition.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oclsReedition.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                oclsReedition.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                olsReedition.Add(oclsReedition);
                return olsReedition;
            }
            else if (String.IsNullOrEmpty(MC_NUMPIECE))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                // A missing piece number returns MSB0258.
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0258", "01");
                oclsReedition.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oclsReedition.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                oclsReedition.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                olsReedition.Add(oclsReedition);
                return olsReedition;
            }


            //controle sur numpiece
            MC_NUMPIECE = MC_NUMPIECE.Replace(" ", "");            
            // Spaces were stripped on the line above, so "12 345" is tested here and later sent to
            // the business layer as "12345". If isDigit rejects the stripped value, MSB0261 is
            // returned.
            if ((!clsChaineCaractere.ClasseChaineCaractere.isDigit(MC_NUMPIECE)))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0261", "01");
                oclsReedition.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oclsReedition.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                oclsReedition.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                olsReedition.Add(oclsReedition);
                return olsReedition;
            }

            // Making sure the Type operation param
            else if (String.IsNullOrEmpty(TYPEOPERATION))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                oclsReedition.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oclsReedition.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                // The code and result come from the MSB0014 lookup, but SL_MESSAGE is replaced by
                // a fixed French text, so this message does not follow LG_CODELANGUE.
                oclsReedition.SL_MESSAGE = "Le type opération est obligatoire !!!";
                olsReedition.Add(oclsReedition);
                return olsReedition;
            }
            else if (String.IsNullOrEmpty(CL_TELEPHONE) && TYPEOPERATION == "02")
            {
                // A contact is required only for type "02", the one mode that forwards the client
                // message after a successful reissue. Because of this check, CL_TELEPHONE is
                // non-empty whenever the SMS and email branches read it.
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                oclsReedition.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oclsReedition.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                // Like the type check above, this reply keeps the MSB0014 code and result but uses
                // a fixed French text as its message.
                oclsReedition.SL_MESSAGE = "Le téléphone est obligatoire !!!";
                olsReedition.Add(oclsReedition);
                return olsReedition;
            }
            else if (String.IsNullOrEmpty(MC_DATEPIECE))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                // An empty piece date returns MSB0014 with the looked-up message, unlike the two
                // branches above.
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                oclsReedition.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oclsReedition.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                oclsReedition.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                olsReedition.Add(oclsReedition);
                return olsReedition;
            }
            else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(MC_DATEPIECE))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                // A non-empty date rejected by pvgTestSiDate1 returns MSB0015. The string itself
                // is passed on unchanged to the business layer.
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                oclsReedition.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oclsReedition.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                oclsReedition.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                olsReedition.Add(oclsReedition);
                return olsReedition;
            }

            // Checking sur les paramettres obligatoires
            else if (String.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                // The next guards only check that values are present: APK version (MSB0001),
                // agency (MSB0027), login (MSB0003), password (MSB0004) and session key (MSB0005),
                // in that order. Whether the credentials are valid is checked only inside the
                // transaction.
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                oclsReedition.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oclsReedition.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                oclsReedition.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                olsReedition.Add(oclsReedition);
                return olsReedition;
            }
            else if (String.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0027", "01");
                oclsReedition.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oclsReedition.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                oclsReedition.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                olsReedition.Add(oclsReedition);
                return olsReedition;
            }
            else if (String.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                oclsReedition.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oclsReedition.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                oclsReedition.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                olsReedition.Add(oclsReedition);
                return olsReedition;
            }
            else if (String.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                oclsReedition.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oclsReedition.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                oclsReedition.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                olsReedition.Add(oclsReedition);
                return olsReedition;
            }
            else if (String.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                oclsReedition.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                oclsReedition.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                oclsReedition.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                olsReedition.Add(oclsReedition);
                return olsReedition;
            }
            else
            {
                // Every guard has passed. All work from here runs in the try, so the early returns
                // below still go through the finally block that ends the transaction.
                try
                {
                    // OE_D and OE_X are read from AppSettings on every call and copied to
                    // clsDonnee as its encryption key and user before the transaction starts. A
                    // missing setting gives null.
                    ObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    ObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = ObjetEnvoi.OE_X;
                    // Démarrage d'une transaction dans la DB de MULTI-AGENCES
                    clsDonnee.pvgDemarrerTransaction();
                    // Checking sur la cle de session ainsi que le login et motdepasse

                    clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                    // Session key, login, password and APK version are validated together, with
                    // "03" as the last argument. A FALSE first result is copied onto the reply and
                    // returned, and the finally block then sees that FALSE item.
                    olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");

                    if (olsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                    {
                        oclsReedition.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                        oclsReedition.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                        oclsReedition.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                        olsReedition.Add(oclsReedition);
                        return olsReedition;
                    }

                    // The licence is validated against the device MAC address with "02". A failure
                    // is handled the same way as a failed session check.
                    olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee,LG_CODELANGUE,OS_MACADRESSE,"02");
                    if (olsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                    {
                        oclsReedition.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                        oclsReedition.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                        oclsReedition.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                        olsReedition.Add(oclsReedition);
                        return olsReedition;
                    }

                    // The business-layer result replaces olsReedition entirely. From here on, its
                    // first item, not oclsReedition, drives both the reply and the finally block.
                    olsReedition = oclsTontinewebWSBLL.pvgReedition(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, MC_DATEPIECE, MC_NUMPIECE, SL_LOGIN, SL_MOTDEPASSE); 
                    // Only a TRUE reissue of type "02" notifies the client. An empty result list
                    // makes the index throw, and the generic catch reports that error.
                    if (olsReedition[0].SL_RESULTAT == "TRUE" && TYPEOPERATION == "02")
                    {
                         // Envoi SMS
                                    if (CL_TELEPHONE != "" && !CL_TELEPHONE.Contains("@"))
                                    {
                                        // SMS path: taken for any non-empty contact without "@".
                                        // Since the email path requires "@", at most one of the
                                        // two paths runs.
                                        clsSmsoutWSBLL oclsSmsoutWSBLL = new clsSmsoutWSBLL();
                                        string message = "";
                                        clsParams oParams = new clsParams();// Envoi SMS au client
                                        // Point of sale, account, object name, operator, client
                                        // message and the two labels of the reissued item are
                                        // passed through. MC_DATEPIECE is parsed with
                                        // DateTime.Parse under the server's current culture, and a
                                        // format it cannot read throws into the generic catch.
                                        oParams = oclsSmsoutWSBLL.pvgTraitementSms(clsDonnee, AG_CODEAGENCE, olsReedition[0].PV_CODEPOINTVENTE, olsReedition[0].CO_CODECOMPTE, olsReedition[0].OB_NOMOBJET, CL_TELEPHONE, olsReedition[0].OP_CODEOPERATEUR, DateTime.Parse(olsReedition[0].MC_DATEPIECE), "", message, "", olsReedition[0].SL_MESSAGECLIENT, "0023", "0","01/01/1900", "0", "0", "N", "0", olsReedition[0].SL_LIBELLE1, olsReedition[0].SL_LIBELLE2);

                                        // The SMS outcome is kept in SL_RESULTATAPI and
                                        // SL_MESSAGEAPI. A FALSE only appends the API message to
                                        // SL_MESSAGE after a space and leaves SL_RESULTAT at TRUE,
                                        // so an SMS failure does not change the flag used in the
                                        // finally block.
                                        olsReedition[0].SL_RESULTATAPI = oParams.SL_RESULTAT;
                                        olsReedition[0].SL_MESSAGEAPI = oParams.SL_MESSAGE;
                                        if (oParams.SL_RESULTAT == "FALSE")
                                            olsReedition[0].SL_MESSAGE = olsReedition[0].SL_MESSAGE + " " + olsReedition[0].SL_MESSAGEAPI;                                        
                                    }
                                      
                                    // Envoi d'email
                                    if (CL_TELEPHONE.Contains("@") && CheckForInternetConnection())
                                    {
                                        // Email path: taken when the contact contains "@" and
                                        // CheckForInternetConnection returns true.
                                        string vpPasswordAdmin = "";
                                        string vpEmailAdmin = "";
                                        DataSet odcDataSetAgence1 = new DataSet();
                                        // The agency record supplies the sender account. OE_PARAM
                                        // holds only AG_CODEAGENCE for
                                        // pvgChargerDansDataSetAgence.
                                        ObjetEnvoi.OE_PARAM = new string[1] { AG_CODEAGENCE };
                                        odcDataSetAgence1 = oclsTontinewebWSBLL.pvgChargerDansDataSetAgence(clsDonnee, ObjetEnvoi);
                                        // If several rows come back, the last row wins. With no
                                        // rows, the sender address and password stay empty
                                        // strings.
                                        foreach (DataRow oRow in odcDataSetAgence1.Tables[0].Rows)
                                        {
                                            vpEmailAdmin = oRow["AG_EMAIL"].ToString();
                                            vpPasswordAdmin = oRow["AG_EMAILMOTDEPASSE"].ToString();
                                        }

                                        // The subject is fixed. The body is the business layer's
                                        // client message plus a trailing space, and the contact
                                        // value itself is the recipient.
                                        string vpObjet_SMS_EMAIL = "Réédition";
                                        string vpMessage_SMS_EMAIL = olsReedition[0].SL_MESSAGECLIENT + " ";
                                        string vpEmailExpediteur = vpEmailAdmin;
                                        string vpPasswordExpediteur = vpPasswordAdmin;
                                        string vpDESTINATAIRE_SMS_EMAIL = CL_TELEPHONE;
                                        string vpAttachement_1 = "";
                                        string vpAttachement_2 = "";
                                        string vpAttachement_3 = "";

                                        // All three attachment slots are passed as empty strings.
                                        sendmail(vpObjet_SMS_EMAIL, vpMessage_SMS_EMAIL, vpEmailExpediteur, vpPasswordExpediteur, vpDESTINATAIRE_SMS_EMAIL, vpAttachement_1, vpAttachement_2, vpAttachement_3);
                                    }
                            
                    }
                }
                catch (SqlException ex)
                {
                    // On a database error, the error item is inserted at index 0 instead of
                    // replacing the list. Any rows already returned by pvgReedition stay behind
                    // it, and the caller and the finally block both read FALSE first. The insert
                    // also works when the list is still empty.
                    oclsReedition.SL_RESULTAT = "FALSE";
                    oclsReedition.SL_MESSAGE = ex.Message;
                    olsReedition.Insert(0, oclsReedition);

                }
                catch (Exception ex)
                {
                    // Any other exception, such as an unreadable MC_DATEPIECE or an empty
                    // business-layer result, is reported the same way.
                    oclsReedition.SL_RESULTAT = "FALSE";
                    oclsReedition.SL_MESSAGE = ex.Message;
                    olsReedition.Insert(0, oclsReedition);

                }
                finally
                {
                    // Runs on every exit from the try, early returns included. A FALSE first item
                    // calls SetValue(false), which is the only change this method makes to
                    // ObjetRetour. The negation of OR_BOOLEEN is what pvgTerminerTransaction
                    // receives.
                    if (olsReedition[0].SL_RESULTAT == "FALSE") ObjetRetour.SetValue(false);
                    clsDonnee.pvgTerminerTransaction(!ObjetRetour.OR_BOOLEEN);
                }
                // Returns the business-layer rows, possibly preceded by an inserted error item.
                return olsReedition;
            }
        }

        
        /// <summary>
        /// fonction pour les affichages des carnets en fonction du numero du client
        /// </summary>
        /// <param name="DATEJOURNEE"></param>
        /// <param name="AG_CODEAGENCE"></param>
        /// <param name="CL_CODECLIENT"></param>
        /// <param name="SL_LOGIN"></param>
        /// <param name="SL_MOTDEPASSE"></param>
        /// <param name="SL_CLESESSION"></param>
        /// <param name="SL_VERSIONAPK"></param>
        /// <param name="LG_CODELANGUE"></param>
        /// <returns></returns>
        public List<clsTontineCarnet> pvgCarnetsClient(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE, string OP_CODEOPERATEUR)
        {

            // Follows the same guard-then-transaction pattern as pvgReedition, but for listing a
            // client's carnets through pvgSelectCarnetsClient. Here the agency is checked first,
            // before the language and the MAC address.
            clsObjetRetour ObjetRetour = new clsObjetRetour();
            clsObjetEnvoi ObjetEnvoi = new clsObjetEnvoi();
            List<clsTontineCarnet> LsTontineCarnet = new List<clsTontineCarnet>();
            clsTontineCarnet olsTontineCarnet = new clsTontineCarnet();
            List<clsMiccomptewebResultat> olsMiccomptewebResultat = new List<clsMiccomptewebResultat>();

            // A missing operator code becomes an empty string, so pvgSelectCarnetsClient never
            // receives null for it.
            if (String.IsNullOrEmpty(OP_CODEOPERATEUR))
                OP_CODEOPERATEUR = "";

            // Making sure the agence code is passed
            if (String.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                // A missing agency returns MSB0027 before any other parameter is looked at.
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0027", "01");
                olsTontineCarnet.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                olsTontineCarnet.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                olsTontineCarnet.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                LsTontineCarnet.Add(olsTontineCarnet);
                return LsTontineCarnet;
            }
            else if (String.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                olsTontineCarnet.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                olsTontineCarnet.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                olsTontineCarnet.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                LsTontineCarnet.Add(olsTontineCarnet);
                return LsTontineCarnet;
            }
            else if (String.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                olsTontineCarnet.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                olsTontineCarnet.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                olsTontineCarnet.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                LsTontineCarnet.Add(olsTontineCarnet);
                return LsTontineCarnet;
            }
            else if (String.IsNullOrEmpty(CL_CODECLIENT))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                // A missing client code returns MSB0155.
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0155", "01");
                olsTontineCarnet.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                olsTontineCarnet.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                olsTontineCarnet.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                LsTontineCarnet.Add(olsTontineCarnet);
                return LsTontineCarnet;
            }

            // Making sure the client number has 0 at start
            else if (clsChaineCaractere.ClasseChaineCaractere.isDigit(CL_CODECLIENT))
                CL_CODECLIENT = String.Format("{0:00000000}", double.Parse(CL_CODECLIENT));

            // Checking sur les paramettres obligatoires
            if (String.IsNullOrEmpty(SL_VERSIONAPK))
            {
                // The if chain restarts here, after the padding step above. A client code accepted
                // by isDigit has been formatted with at least eight digits: "1234" becomes
                // "00001234", while "123456789" stays as it is because the format only sets a
                // minimum width. Any other code passes through unchanged.
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                olsTontineCarnet.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                olsTontineCarnet.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                olsTontineCarnet.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                LsTontineCarnet.Add(olsTontineCarnet);
                return LsTontineCarnet;
            }
            else if (String.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                olsTontineCarnet.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                olsTontineCarnet.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                olsTontineCarnet.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                LsTontineCarnet.Add(olsTontineCarnet);
                return LsTontineCarnet;
            }
            else if (String.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                olsTontineCarnet.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                olsTontineCarnet.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                olsTontineCarnet.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                LsTontineCarnet.Add(olsTontineCarnet);
                return LsTontineCarnet;
            }
            else if (String.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                olsTontineCarnet.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                olsTontineCarnet.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                olsTontineCarnet.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                LsTontineCarnet.Add(olsTontineCarnet);
                return LsTontineCarnet;
            }

            else
            {
                // As in pvgReedition, the settings are read and the transaction is opened before
                // session and licence validation, so every return below passes through the finally
                // block.
                try
                {
                    ObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    ObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = ObjetEnvoi.OE_X;
                    // Démarrage d'une transaction dans la DB de MULTI-AGENCES
                    clsDonnee.pvgDemarrerTransaction();

                    // Checking sur la cle de session ainsi que le login et motdepasse
                    clsTontinewebWSBLL oclsTontinewebWSBLL = new clsTontinewebWSBLL();
                    // Session validation uses "03" and licence validation uses "02", the same
                    // arguments as in the reissue path.
                    olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");

                    if (olsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                    {
                        olsTontineCarnet.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                        olsTontineCarnet.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                        olsTontineCarnet.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                        LsTontineCarnet.Add(olsTontineCarnet);
                        return LsTontineCarnet;
                    }

                    olsMiccomptewebResultat = oclsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee,LG_CODELANGUE,OS_MACADRESSE,"02");
                    if (olsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                    {
                        olsTontineCarnet.SL_CODEMESSAGE = olsMiccomptewebResultat[0].SL_CODEMESSAGE;
                        olsTontineCarnet.SL_RESULTAT = olsMiccomptewebResultat[0].SL_RESULTAT;
                        olsTontineCarnet.SL_MESSAGE = olsMiccomptewebResultat[0].SL_MESSAGE;
                        LsTontineCarnet.Add(olsTontineCarnet);
                        return LsTontineCarnet;
                    }

                    // On success, the business-layer list is returned as is, including whatever
                    // result fields it sets itself.
                    LsTontineCarnet = oclsTontinewebWSBLL.pvgSelectCarnetsClient(clsDonnee, AG_CODEAGENCE,LG_CODELANGUE,CL_CODECLIENT,OP_CODEOPERATEUR);
                }
                catch (SqlException ex)
                {
                    // Unlike pvgReedition, an exception here replaces the whole list with the
                    // single error item, dropping any rows already loaded. It also records the
                    // failure in ObjetRetour through SetValueMessage.
                    ObjetRetour.SetValueMessage(false, ex.Message);
                    olsTontineCarnet.SL_RESULTAT = "FALSE";
                    olsTontineCarnet.SL_MESSAGE = ex.Message;
                    LsTontineCarnet = new List<clsTontineCarnet> { olsTontineCarnet };
                }
                catch (Exception ex)
                {
                    ObjetRetour.SetValueMessage(false, ex.Message);
                    olsTontineCarnet.SL_RESULTAT = "FALSE";
                    olsTontineCarnet.SL_MESSAGE = ex.Message;
                    LsTontineCarnet = new List<clsTontineCarnet> { olsTontineCarnet };
                }
                finally
                {
                    // Here ObjetRetour changes only in the catch blocks. The argument passed
                    // therefore reflects exceptions alone, not a FALSE result from session or
                    // licence validation.
                    clsDonnee.pvgTerminerTransaction(!ObjetRetour.OR_BOOLEEN);
                }

                // Returns either the list from pvgSelectCarnetsClient or the one-item error list
                // built in a catch block.
                return LsTontineCarnet;
            }
        }
    }
}
