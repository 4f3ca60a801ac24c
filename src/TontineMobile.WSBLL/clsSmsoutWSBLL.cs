/*
 * Queues outgoing SMS by inserting one row into SMSOUT per call; both public methods funnel into
 * one private writer holding the insert and its error handling. Insert failures are not thrown:
 * the returned clsParams holds SL_RESULTAT "TRUE" or "FALSE", with the exception text in
 * SL_MESSAGE on failure.
 */
using System;
using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WSBLL
{
    /// <summary>
    /// SMS sortants : chaque message est ecrit dans la table SMSOUT (boite d'envoi), aucune passerelle n'est appelee
    /// </summary>
    public class clsSmsoutWSBLL
    {
        //------------------------------------------------------------------------------
        //Enregistrement d'un SMS dans la boite d'envoi
        //------------------------------------------------------------------------------
        public clsParams pvgTraitementSmsSimple(clsDonnee clsDonnee, string AG_CODEAGENCE, string SM_TELEPHONE, string SM_MESSAGE, DateTime SM_DATEPIECE, string SM_STATUT, string SL_LIBELLE1, string SL_LIBELLE2)
        {
            // The operator, client, SMS type and mobile-origin columns are written as null in this
            // variant.
            return pvpEnregistrer(clsDonnee, AG_CODEAGENCE, SM_TELEPHONE, SM_MESSAGE, SM_DATEPIECE, SM_STATUT, SL_LIBELLE1, SL_LIBELLE2, null, null, null, null);
        }

        //------------------------------------------------------------------------------
        //Enregistrement du SMS d'une operation (type de SMS TE_CODESMSTYPEOPERATION) dans la boite d'envoi
        //SM_ORIGINEMOBILE : "N" lorsque le SMS est issu d'un client mobile
        //------------------------------------------------------------------------------
        public clsParams pvgTraitementSms(clsDonnee clsDonnee, string AG_CODEAGENCE, string PV_CODEPOINTVENTE, string CO_CODECOMPTE, string OB_NOMOBJET, string SM_TELEPHONE, string OP_CODEOPERATEUR, DateTime SM_DATEPIECE,
            string MC_NUMPIECE, string CL_IDCLIENT, string MC_REFERENCEPIECE, string SM_MESSAGE, string TE_CODESMSTYPEOPERATION, string SM_MONTANT, string SM_DATEENVOI, string SM_NOMBREENVOI, string SM_STATUT,
            string SM_ORIGINEMOBILE, string SM_PRIORITE, string SL_LIBELLE1, string SL_LIBELLE2)
        {
            // Maps the operation's operator, client, SMS type and origin flag onto the same insert
            // used by the simple variant.
            return pvpEnregistrer(clsDonnee, AG_CODEAGENCE, SM_TELEPHONE, SM_MESSAGE, SM_DATEPIECE, SM_STATUT, SL_LIBELLE1, SL_LIBELLE2, OP_CODEOPERATEUR, CL_IDCLIENT, TE_CODESMSTYPEOPERATION, SM_ORIGINEMOBILE);
        }

        private clsParams pvpEnregistrer(clsDonnee clsDonnee, string AG_CODEAGENCE, string SM_TELEPHONE, string SM_MESSAGE, DateTime SM_DATEPIECE, string SM_STATUT, string SL_LIBELLE1, string SL_LIBELLE2,
            string OP_CODEOPERATEUR, string CL_IDCLIENT, string TE_CODESMSTYPEOPERATION, string SM_ORIGINEMOBILE)
        {
            clsParams clsParams = new clsParams();
            try
            {
                // SM_DATEPIECE is cut to the day (yyyy-MM-dd) while SM_DATESAISIE is the server's
                // local time to the second; SL_LIBELLE1/2 land in SM_LIBELLE1/2, and the name and
                // value arrays must stay aligned item for item.
                clsDonnee.pvgExecuterRequete(
                    "INSERT INTO SMSOUT (AG_CODEAGENCE, SM_TELEPHONE, SM_MESSAGE, SM_DATEPIECE, SM_STATUT, SM_LIBELLE1, SM_LIBELLE2, SM_DATESAISIE, OP_CODEOPERATEUR, CL_IDCLIENT, TE_CODESMSTYPEOPERATION, SM_ORIGINEMOBILE) " +
                    "VALUES (@AG_CODEAGENCE, @SM_TELEPHONE, @SM_MESSAGE, @SM_DATEPIECE, @SM_STATUT, @SM_LIBELLE1, @SM_LIBELLE2, @SM_DATESAISIE, @OP_CODEOPERATEUR, @CL_IDCLIENT, @TE_CODESMSTYPEOPERATION, @SM_ORIGINEMOBILE)",
                    new object[] { "@AG_CODEAGENCE", "@SM_TELEPHONE", "@SM_MESSAGE", "@SM_DATEPIECE", "@SM_STATUT", "@SM_LIBELLE1", "@SM_LIBELLE2", "@SM_DATESAISIE", "@OP_CODEOPERATEUR", "@CL_IDCLIENT", "@TE_CODESMSTYPEOPERATION", "@SM_ORIGINEMOBILE" },
                    new object[] { AG_CODEAGENCE, SM_TELEPHONE, SM_MESSAGE, SM_DATEPIECE.ToString("yyyy-MM-dd"), SM_STATUT, SL_LIBELLE1, SL_LIBELLE2, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), OP_CODEOPERATEUR, CL_IDCLIENT, TE_CODESMSTYPEOPERATION, SM_ORIGINEMOBILE });
                // TRUE is set only once the insert has returned, with an empty message rather than
                // null.
                clsParams.SL_RESULTAT = "TRUE";
                clsParams.SL_MESSAGE = "";
            }
            catch (Exception E)
            {
                // Any exception from the insert is caught and reported as FALSE with its message,
                // so a caller that ignores SL_RESULTAT will not notice a lost SMS.
                clsParams.SL_RESULTAT = "FALSE";
                clsParams.SL_MESSAGE = E.Message;
            }
            return clsParams;
        }
    }
}
