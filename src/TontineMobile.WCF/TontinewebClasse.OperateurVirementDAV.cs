/*
 * Exposes two service operations: listing the operators of an agency and point of sale, and
 * running a DAV transfer that ends in a tontine deposit. Each operation first copies the OE_D and
 * OE_X settings onto the shared clsDonnee. It then rejects the first empty required argument with
 * a message built by pvgMobileSystemeException, and only after that opens a transaction on
 * clsDonnee and works through the shared clsTontinewebWSBLL field. Failures inside the transaction
 * are caught and come back as SL_RESULTAT "FALSE" with a message. In the finally block, a FALSE
 * result marks lObjetRetour false before its negated OR_BOOLEEN is passed to
 * pvgTerminerTransaction, so each call that passes validation opens and ends one transaction.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TontineMobile.WSTOOLS;
using TontineMobile.WSBLL;
using TontineMobile.BOJ;
using System.Windows.Forms;


namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        #region Methode ChargerListOperateur
        /// <summary>
        /// Returns the operators that match an agency, a point of sale and a name filter, one list
        /// element per row. Validation, licence and empty-result failures instead return a
        /// one-element list that carries only SL_CODEMESSAGE, SL_RESULTAT and SL_MESSAGE. An
        /// exception appends a FALSE element to whatever the list already holds.
        /// </summary>
        public List<clsOperateur> pvgChargerListOperateur(string DATEJOURNEE, string AG_CODEAGENCE, string PV_CODEPOINTVENTE, string OP_NOMPRENOM, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string TYPEOPERATION, string LG_CODELANGUE, string OS_MACADRESSE, string PV_CODEPOINTVENTEOBLIGATOIRE)
        {
            // Both settings are copied onto clsDonnee before any check, because even the
            // validation branches hand clsDonnee to pvgMobileSystemeException.
            clsObjetEnvoi lObjetEnvoi = new clsObjetEnvoi(); lObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            lObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"]; clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D; clsDonnee.vogUtilisateur = lObjetEnvoi.OE_X;

            clsObjetRetour lObjetRetour = new clsObjetRetour();

            // lclsOperateur first serves as the status-only element returned on failure; once rows
            // are read, each row gets a fresh object instead.
            clsOperateur lclsOperateur = new clsOperateur(); List<clsOperateur> LstclsOperateur = new List<clsOperateur>();
            List<clsMiccomptewebResultat> LstclsMiccomptewebResultat = new List<clsMiccomptewebResultat>();
            // An empty flag means the point of sale is required, and any value other than "O" lets
            // an empty PV_CODEPOINTVENTE pass the check below. Example: null becomes "O", so a
            // call without PV_CODEPOINTVENTE is rejected.
            if (string.IsNullOrEmpty(PV_CODEPOINTVENTEOBLIGATOIRE)) PV_CODEPOINTVENTEOBLIGATOIRE = "O";
            #region verification valeurs en parametres

            // Arguments are checked in a fixed order and only the first empty one is reported.
            // Each branch asks pvgMobileSystemeException for the message tied to the given code
            // and copies the first entry of its result. These returns happen before any
            // transaction is opened, so the finally block below does not run for them.
            if (String.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                lclsOperateur.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsOperateur.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsOperateur.SL_MESSAGE = LstclsMiccomptewebResultat[0].SL_MESSAGE; LstclsOperateur.Add(lclsOperateur);
                return LstclsOperateur;
            }

            else if (String.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                // LG_CODELANGUE is empty in this branch, yet it is still passed as the language
                // for the message lookup.
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                lclsOperateur.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsOperateur.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsOperateur.SL_MESSAGE = LstclsMiccomptewebResultat[0].SL_MESSAGE; LstclsOperateur.Add(lclsOperateur);
                return LstclsOperateur;
            }

            else if (String.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                lclsOperateur.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsOperateur.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsOperateur.SL_MESSAGE = LstclsMiccomptewebResultat[0].SL_MESSAGE; LstclsOperateur.Add(lclsOperateur);
                return LstclsOperateur;
            }

            else if (String.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                lclsOperateur.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsOperateur.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsOperateur.SL_MESSAGE = LstclsMiccomptewebResultat[0].SL_MESSAGE; LstclsOperateur.Add(lclsOperateur);
                return LstclsOperateur;
            }
            else if (string.IsNullOrEmpty(PV_CODEPOINTVENTE) && PV_CODEPOINTVENTEOBLIGATOIRE == "O")
            {
                // The lookup supplies the code and the result, but SL_MESSAGE is replaced with a
                // fixed French text about the point of sale.
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                lclsOperateur.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsOperateur.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsOperateur.SL_MESSAGE = "Le point de vente doit être renseigné !!!"; LstclsOperateur.Add(lclsOperateur);
                return LstclsOperateur;
            }
            else if (String.IsNullOrEmpty(TYPEOPERATION))
            {
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                lclsOperateur.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsOperateur.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsOperateur.SL_MESSAGE = LstclsMiccomptewebResultat[0].SL_MESSAGE; LstclsOperateur.Add(lclsOperateur);
                return LstclsOperateur;
            }
            #endregion

            #region debut transaction
            try
            {
                // From here on every return, including the licence failure, passes through the
                // finally block, which ends this transaction.
                clsDonnee.pvgDemarrerTransaction();

                #region validation de la licence
                clsTontinewebWSBLL = new clsTontinewebWSBLL();
                // The licence is checked against the device MAC address. A FALSE result is
                // returned as a one-element list, and since that element is FALSE the finally
                // block treats the transaction as failed.
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");
                if (LstclsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                {
                    lclsOperateur.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    lclsOperateur.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                    lclsOperateur.SL_MESSAGE = LstclsMiccomptewebResultat[0].SL_MESSAGE; LstclsOperateur.Add(lclsOperateur);
                    return LstclsOperateur;
                }
                #endregion

                DataSet lDataSet = new DataSet();
                // OE_PARAM carries the agency, the point of sale and the name filter, in this
                // order, for pvgChargerListOperateur; PV_CODEPOINTVENTE may be empty when the flag
                // allowed it.
                lObjetEnvoi.OE_PARAM = new string[] { AG_CODEAGENCE, PV_CODEPOINTVENTE, OP_NOMPRENOM };
                lDataSet = clsTontinewebWSBLL.pvgChargerListOperateur(clsDonnee, lObjetEnvoi);
                // Only the first table of the DataSet is read. Each row becomes its own
                // clsOperateur marked "00"/"TRUE"; with no rows, a single FALSE element with a
                // not-found message is returned instead.
                if (lDataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in lDataSet.Tables[0].Rows)
                    {
                        lclsOperateur = new clsOperateur();
                        lclsOperateur.OP_CODEOPERATEUR = row["OP_CODEOPERATEUR"].ToString();
                        lclsOperateur.OP_NOMPRENOM = row["OP_NOMPRENOM"].ToString();
                        lclsOperateur.AG_CODEAGENCE = row["AG_CODEAGENCE"].ToString();
                        lclsOperateur.PV_CODEPOINTVENTE = row["PV_CODEPOINTVENTE"].ToString();
                        lclsOperateur.SL_CODEMESSAGE = "00"; lclsOperateur.SL_RESULTAT = "TRUE";
                        lclsOperateur.SL_MESSAGE = "Opération réalisée avec succès !!!";
                        LstclsOperateur.Add(lclsOperateur);
                    }
                }
                else
                {
                    lclsOperateur.SL_CODEMESSAGE = "00"; lclsOperateur.SL_RESULTAT = "FALSE";
                    lclsOperateur.SL_MESSAGE = "Aucun élément trouvé !!!"; LstclsOperateur.Add(lclsOperateur);
                }
            }
            catch (SqlException ex)
            {
                // SqlException and other exceptions are handled the same way: the exception text
                // is returned in a FALSE element appended to the list.
                lclsOperateur.SL_CODEMESSAGE = "00";
                lclsOperateur.SL_RESULTAT = "FALSE";
                lclsOperateur.SL_MESSAGE = ex.Message; LstclsOperateur.Add(lclsOperateur);
            }
            catch (Exception e)
            {
                lclsOperateur.SL_CODEMESSAGE = "00";
                lclsOperateur.SL_RESULTAT = "FALSE";
                lclsOperateur.SL_MESSAGE = e.Message; LstclsOperateur.Add(lclsOperateur);
            }
            finally
            {
                // Only the first element decides the outcome. If it is FALSE, lObjetRetour is set
                // false before its negated OR_BOOLEEN goes to pvgTerminerTransaction. Example: a
                // licence failure leaves element 0 FALSE, so SetValue(false) runs.
                if (LstclsOperateur[0].SL_RESULTAT == "FALSE")
                {
                    lObjetRetour.SetValue(false);
                }
                clsDonnee.pvgTerminerTransaction(!lObjetRetour.OR_BOOLEEN);
            }

            #endregion
            return LstclsOperateur;
        }
        #endregion

        #region Virement DAV
        /// <summary>
        /// Runs a DAV transfer as a chain of BLL pvgVirementDAV calls followed by a tontine
        /// deposit, all in one transaction, and returns one result object. The caller's
        /// TYPEOPERATION drives only the argument checks and the first BLL call. Whenever that call
        /// returns TRUE, stage "3", stage "4", the deposit and stage "5" follow in that order, each
        /// run only if the previous one returned TRUE.
        /// </summary>
        public clsMiccomptewebResultat pvgVirementDAV(string DATEJOURNEE, string AG_CODEAGENCE, string VR_NUMEROTRANSACTION, string VR_IDCOMPTESIG,
           string VR_NUMCOMPTESIG, string ID_CLIENTSIG, string VR_MONTANTTRANSACTION, string EJ_CODEEPARGNANTJOURNALIER, string CT_CODECARTE,
           string VR_NUMEROBORDEREAUSIG, string VR_NUMEROBORDEREAUTONTINE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION,
           string SL_VERSIONAPK, string TYPEOPERATION, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            clsObjetEnvoi lObjetEnvoi = new clsObjetEnvoi(); lObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            lObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"]; clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D; clsDonnee.vogUtilisateur = lObjetEnvoi.OE_X;

            clsObjetRetour lObjetRetour = new clsObjetRetour();

            clsMiccomptewebResultat lclsMiccomptewebResultat = new clsMiccomptewebResultat();

            // The three dates start at 01/01/1900, and each is replaced by DATEJOURNEE at one
            // stage: dt2 for stage 3, dt3 for stage 4, dt1 for stage 5. Earlier stages still send
            // the default for dates not yet set; for example, stage 3 sends dt1 and dt3 as
            // 01/01/1900.
            var dt1 = "01/01/1900"; var dt2 = "01/01/1900"; var dt3 = "01/01/1900";
            #region generation VR_NUMEROTRANSACTION pour 1er operation
            // For TYPEOPERATION "0" a new GUID replaces any transaction number sent by the caller,
            // so the transaction-number check below never fails for that type.
            if (TYPEOPERATION == "0") VR_NUMEROTRANSACTION = Guid.NewGuid().ToString();
            #endregion

            List<clsMiccomptewebResultat> LstclsMiccomptewebResultat = new List<clsMiccomptewebResultat>();

            #region verification valeurs en parametres
            // Checks run in order and the first empty argument ends the call with a message from
            // pvgMobileSystemeException; nothing has been started on clsDonnee yet.
            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                lclsMiccomptewebResultat.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsMiccomptewebResultat.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsMiccomptewebResultat.SL_MESSAGE = LstclsMiccomptewebResultat[0].SL_MESSAGE; return lclsMiccomptewebResultat;
            }

            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                lclsMiccomptewebResultat.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsMiccomptewebResultat.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsMiccomptewebResultat.SL_MESSAGE = LstclsMiccomptewebResultat[0].SL_MESSAGE; return lclsMiccomptewebResultat;
            }

            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                lclsMiccomptewebResultat.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsMiccomptewebResultat.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsMiccomptewebResultat.SL_MESSAGE = LstclsMiccomptewebResultat[0].SL_MESSAGE; return lclsMiccomptewebResultat;
            }

            else if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                lclsMiccomptewebResultat.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsMiccomptewebResultat.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsMiccomptewebResultat.SL_MESSAGE = LstclsMiccomptewebResultat[0].SL_MESSAGE; return lclsMiccomptewebResultat;
            }

            else if (string.IsNullOrEmpty(TYPEOPERATION))
            {
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                lclsMiccomptewebResultat.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsMiccomptewebResultat.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsMiccomptewebResultat.SL_MESSAGE = LstclsMiccomptewebResultat[0].SL_MESSAGE; return lclsMiccomptewebResultat;
            }

            else if (string.IsNullOrEmpty(EJ_CODEEPARGNANTJOURNALIER) && TYPEOPERATION == "0")
            {
                // The client, account id, account number, client id, amount and card checks apply
                // only to TYPEOPERATION "0". They share one message code but replace SL_MESSAGE
                // with a fixed French text naming the missing field.
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                lclsMiccomptewebResultat.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsMiccomptewebResultat.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsMiccomptewebResultat.SL_MESSAGE = "Le client est obligatoire !!!"; return lclsMiccomptewebResultat;
            }

            else if (string.IsNullOrEmpty(VR_IDCOMPTESIG) && TYPEOPERATION == "0")
            {
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                lclsMiccomptewebResultat.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsMiccomptewebResultat.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsMiccomptewebResultat.SL_MESSAGE = "L'id du compte sig est obligatoire !!!"; return lclsMiccomptewebResultat;
            }

            else if (string.IsNullOrEmpty(VR_NUMCOMPTESIG) && TYPEOPERATION == "0")
            {
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                lclsMiccomptewebResultat.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsMiccomptewebResultat.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsMiccomptewebResultat.SL_MESSAGE = "Le numéro du compte sig est obligatoire !!!"; return lclsMiccomptewebResultat;
            }

            else if (string.IsNullOrEmpty(ID_CLIENTSIG) && TYPEOPERATION == "0")
            {
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                lclsMiccomptewebResultat.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsMiccomptewebResultat.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsMiccomptewebResultat.SL_MESSAGE = "L'id du client sig est obligatoire !!!"; return lclsMiccomptewebResultat;
            }

            else if (string.IsNullOrEmpty(VR_MONTANTTRANSACTION) && TYPEOPERATION == "0")
            {
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                lclsMiccomptewebResultat.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsMiccomptewebResultat.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsMiccomptewebResultat.SL_MESSAGE = "Le montant  est obligatoire !!!"; return lclsMiccomptewebResultat;
            }

            else if (string.IsNullOrEmpty(CT_CODECARTE) && TYPEOPERATION == "0")
            {
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                lclsMiccomptewebResultat.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsMiccomptewebResultat.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsMiccomptewebResultat.SL_MESSAGE = "Le code de la carte  est obligatoire !!!"; return lclsMiccomptewebResultat;
            }
            else if (string.IsNullOrEmpty(VR_NUMEROTRANSACTION) && (TYPEOPERATION == "3" || TYPEOPERATION == "4"))
            {
                // For types "3" and "4" no transaction number is generated here, so the caller
                // must supply one.
                clsTontinewebWSBLL = new clsTontinewebWSBLL(); clsDonnee.vogCleCryptage = lObjetEnvoi.OE_D;
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                lclsMiccomptewebResultat.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                lclsMiccomptewebResultat.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                lclsMiccomptewebResultat.SL_MESSAGE = "Le code de la transaction est obligatoire !!!"; return lclsMiccomptewebResultat;
            }
            #endregion

            #region debut transaction

            try
            {
                // Every return after this point, including the session and licence failures, runs
                // the finally block, which ends the transaction according to the FALSE result
                // copied into lclsMiccomptewebResultat.
                clsDonnee.pvgDemarrerTransaction();

                clsTontinewebWSBLL = new clsTontinewebWSBLL();
                // The session is validated from login, password, session key and APK version
                // before the licence is checked. Either FALSE result is copied into the returned
                // object and ends the call.
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "01");
                if (LstclsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                {
                    lclsMiccomptewebResultat.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    lclsMiccomptewebResultat.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                    lclsMiccomptewebResultat.SL_MESSAGE = LstclsMiccomptewebResultat[0].SL_MESSAGE;
                    return lclsMiccomptewebResultat;
                }

                #region validation de la licence
                LstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");
                if (LstclsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                {
                    lclsMiccomptewebResultat.SL_CODEMESSAGE = LstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                    lclsMiccomptewebResultat.SL_RESULTAT = LstclsMiccomptewebResultat[0].SL_RESULTAT;
                    lclsMiccomptewebResultat.SL_MESSAGE = LstclsMiccomptewebResultat[0].SL_MESSAGE;
                    return lclsMiccomptewebResultat;
                }
                #endregion
                // The first stage runs with the caller's TYPEOPERATION and all three dates at
                // their default. Its result object is what the method returns unless a later stage
                // fails, and its SL_NUMEROTRANSACTION feeds every later stage.
                lclsMiccomptewebResultat = clsTontinewebWSBLL.pvgVirementDAV(clsDonnee, AG_CODEAGENCE, VR_NUMEROTRANSACTION, VR_IDCOMPTESIG,
                VR_NUMCOMPTESIG, ID_CLIENTSIG, VR_MONTANTTRANSACTION, EJ_CODEEPARGNANTJOURNALIER, dt1, CT_CODECARTE,
                dt2, dt3, VR_NUMEROBORDEREAUSIG, VR_NUMEROBORDEREAUTONTINE, TYPEOPERATION);

                if (lclsMiccomptewebResultat.SL_RESULTAT == "TRUE")
                {
                    // Stage 3 uses the transaction number returned by the first stage, not the
                    // caller's, and is the first stage to receive DATEJOURNEE, in dt2.
                    clsMiccomptewebResultat lclsMiccomptewebResultat1 = new clsMiccomptewebResultat(); TYPEOPERATION = "3"; VR_NUMEROTRANSACTION =lclsMiccomptewebResultat.SL_NUMEROTRANSACTION;
                    dt2 = DATEJOURNEE;
                    lclsMiccomptewebResultat1 = clsTontinewebWSBLL.pvgVirementDAV(clsDonnee, AG_CODEAGENCE, VR_NUMEROTRANSACTION, VR_IDCOMPTESIG,
                        VR_NUMCOMPTESIG, ID_CLIENTSIG, VR_MONTANTTRANSACTION, EJ_CODEEPARGNANTJOURNALIER, dt1, CT_CODECARTE,
                        dt2, dt3, VR_NUMEROBORDEREAUSIG, VR_NUMEROBORDEREAUTONTINE, TYPEOPERATION);
                    if (lclsMiccomptewebResultat1.SL_RESULTAT == "TRUE")
                    {
                        // Stage 4 keeps dt2 from stage 3 and adds dt3. It also sends the first
                        // stage's transaction number as VR_NUMEROBORDEREAUSIG, overwriting the
                        // caller's value.
                        clsMiccomptewebResultat lclsMiccomptewebResultat2 = new clsMiccomptewebResultat();TYPEOPERATION = "4";
                        VR_NUMEROTRANSACTION = lclsMiccomptewebResultat.SL_NUMEROTRANSACTION;
                        dt3 = DATEJOURNEE; VR_NUMEROBORDEREAUSIG = lclsMiccomptewebResultat.SL_NUMEROTRANSACTION;
                        lclsMiccomptewebResultat2 = clsTontinewebWSBLL.pvgVirementDAV(clsDonnee, AG_CODEAGENCE, VR_NUMEROTRANSACTION, VR_IDCOMPTESIG,
                        VR_NUMCOMPTESIG, ID_CLIENTSIG, VR_MONTANTTRANSACTION, EJ_CODEEPARGNANTJOURNALIER, dt1, CT_CODECARTE,
                        dt2, dt3, VR_NUMEROBORDEREAUSIG, VR_NUMEROBORDEREAUTONTINE, TYPEOPERATION);
                    // A FALSE from stage 4, or from stage 3 in the outer branch, makes that
                    // stage's object the return value, so the caller sees the failing stage's code
                    // and message.
                    if (lclsMiccomptewebResultat2.SL_RESULTAT == "TRUE")
                    {
                        List<clsResultatOperation1> lclsResultatOperation1 = new List<clsResultatOperation1>();
                        // The deposit receives these fixed values as they stand, with TR_MONTANT
                        // equal to the transfer amount. Name, phone, motive and client code stay
                        // empty, and TYPEOPERATION is "03" for the deposit call only.
                        string PA_IDPARAM = "16"; string PIECEIDENTITE = "1"; string PI_NOM = ""; string PI_PRENOM = ""; string PI_TELEPHONE = "";
                        string PI_ADRESSEMAIL = "lm"; string PI_CODEPIECE = ""; string PI_NUMEROPIECE = ""; string TR_MONTANT = VR_MONTANTTRANSACTION;
                        string TR_MOTIF = ""; string ID_CODECLIENT = "";
                        string OP_CODEOPERATEUR = ""; string EJ_IDEPARGNANTJOURNALIER = "";
                        string PV_CODEPOINTVENTE = ""; TYPEOPERATION = "03";
                        string EJ_TELEPHONE = "";
                        string EJ_EMAIL = "";
                        // The saver code is padded to eight digits before the lookups: "1234"
                        // becomes "00001234". double.Parse throws on a non-numeric code, and the
                        // generic catch turns that into a FALSE result. From here on, stage 5 also
                        // receives the padded form, while the earlier stages received the caller's
                        // text.
                        EJ_CODEEPARGNANTJOURNALIER = string.Format("{0:00000000}", double.Parse(EJ_CODEEPARGNANTJOURNALIER));

                        DataSet DataSet1 = new DataSet();
                        lObjetEnvoi.OE_PARAM = new string[] { AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER };
                        DataSet1 = clsTontinewebWSBLL.pvgChargerDansDataSetEPARGNANTJOURNALIER(clsDonnee, lObjetEnvoi);
                        // When several rows come back, the id, phone, email and point of sale are
                        // taken from the last row, while the piece code and number keep the first
                        // non-empty value seen. With no rows, all of them stay empty.
                        foreach (DataRow row in DataSet1.Tables[0].Rows)
                        {
                            EJ_IDEPARGNANTJOURNALIER = row["EJ_IDEPARGNANTJOURNALIER"].ToString();
                            EJ_TELEPHONE = row["EJ_TELEPHONE"].ToString();
                            EJ_EMAIL = row["EJ_EMAIL"].ToString();
                            PV_CODEPOINTVENTE = row["PV_CODEPOINTVENTE"].ToString();
                            if (string.IsNullOrEmpty(PI_CODEPIECE)) PI_CODEPIECE = row["PI_CODEPIECE"].ToString();
                            if (string.IsNullOrEmpty(PI_NUMEROPIECE)) PI_NUMEROPIECE = row["EJ_NUMPIECE"].ToString();
                        }
                        DataSet DataSet2 = new DataSet();
                        // The saver's point of sale selects the managing operator. The last row
                        // wins, and with no rows OP_CODEOPERATEUR is sent empty.
                        lObjetEnvoi.OE_PARAM = new string[] { PV_CODEPOINTVENTE };
                        DataSet2 = clsTontinewebWSBLL.pvgChargerDansDataSetOperateurGestionnaire(clsDonnee, lObjetEnvoi);
                        foreach (DataRow row in DataSet2.Tables[0].Rows)
                        {
                            OP_CODEOPERATEUR = row["OP_CODEOPERATEUR"].ToString();
                        }

                        #region INSTRUCTION POUR EFFECTUER UN VERSEMENT TONTINE

                        // The deposit uses the padded saver code, the card, DATEJOURNEE and the
                        // operator found above; the first entry of its result decides whether
                        // stage 5 runs.
                        lclsResultatOperation1 = clsTontinewebWSBLL.pvgVersementTontine(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, PA_IDPARAM,
                           EJ_CODEEPARGNANTJOURNALIER, CT_CODECARTE, PIECEIDENTITE, PI_NOM, PI_PRENOM, PI_TELEPHONE,
                           PI_ADRESSEMAIL, PI_CODEPIECE, PI_NUMEROPIECE, TR_MONTANT, TR_MOTIF, DATEJOURNEE, OP_CODEOPERATEUR,
                           ID_CODECLIENT, TYPEOPERATION);
                        if (lclsResultatOperation1[0].SL_RESULTAT == "TRUE")
                        {
                            // Stage 5 is the first stage to set dt1 and passes the deposit's
                            // NUMEROBORDEREAU as VR_NUMEROBORDEREAUTONTINE. Only a FALSE result
                            // replaces the returned object; on success the first stage's result is
                            // returned.
                            clsMiccomptewebResultat lclsMiccomptewebResultat3 = new clsMiccomptewebResultat();TYPEOPERATION = "5";
                            VR_NUMEROTRANSACTION = lclsMiccomptewebResultat.SL_NUMEROTRANSACTION;
                            dt1 = DATEJOURNEE;VR_NUMEROBORDEREAUTONTINE = lclsResultatOperation1[0].NUMEROBORDEREAU;
                            lclsMiccomptewebResultat3 = clsTontinewebWSBLL.pvgVirementDAV(clsDonnee, AG_CODEAGENCE, VR_NUMEROTRANSACTION, VR_IDCOMPTESIG,
                            VR_NUMCOMPTESIG, ID_CLIENTSIG, VR_MONTANTTRANSACTION, EJ_CODEEPARGNANTJOURNALIER, dt1, CT_CODECARTE,
                            dt2, dt3, VR_NUMEROBORDEREAUSIG, VR_NUMEROBORDEREAUTONTINE, TYPEOPERATION);
                            if (lclsMiccomptewebResultat3.SL_RESULTAT == "FALSE") lclsMiccomptewebResultat = lclsMiccomptewebResultat3;
                        }
                        else
                        {
                            // A failed deposit overwrites only the result and message on the first
                            // stage's object, so its SL_CODEMESSAGE and SL_NUMEROTRANSACTION stay
                            // as the first stage set them.
                            lclsMiccomptewebResultat.SL_RESULTAT = lclsResultatOperation1[0].SL_RESULTAT;
                            lclsMiccomptewebResultat.SL_MESSAGE = lclsResultatOperation1[0].SL_MESSAGE;
                        }
                        #endregion
                    }
                    else lclsMiccomptewebResultat = lclsMiccomptewebResultat2;
                    }
                    else lclsMiccomptewebResultat = lclsMiccomptewebResultat1;
                }
            }
            catch (SqlException ex)
            {
                // Exceptions from any stage, parse errors included, mark whichever object
                // lclsMiccomptewebResultat currently holds as FALSE with the exception text;
                // SqlException is treated no differently.
                lclsMiccomptewebResultat.SL_RESULTAT = "FALSE";
                lclsMiccomptewebResultat.SL_MESSAGE = ex.Message;
            }
            catch (Exception e)
            {
                lclsMiccomptewebResultat.SL_RESULTAT = "FALSE";
                lclsMiccomptewebResultat.SL_MESSAGE = e.Message;
            }
            finally
            {
                // Because the final object reflects whichever stage failed, the outcome of every
                // stage, not just the first, decides how pvgTerminerTransaction ends the single
                // transaction opened above.
                if (lclsMiccomptewebResultat.SL_RESULTAT == "FALSE")
                {
                    lObjetRetour.SetValue(false);
                }
                clsDonnee.pvgTerminerTransaction(!lObjetRetour.OR_BOOLEEN);
            }

            #endregion
            return lclsMiccomptewebResultat;
        }
        #endregion
    }
    
}
