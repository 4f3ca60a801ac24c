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
            clsParams clsParams = new clsParams();
            try
            {
                clsDonnee.pvgExecuterRequete(
                    "INSERT INTO SMSOUT (AG_CODEAGENCE, SM_TELEPHONE, SM_MESSAGE, SM_DATEPIECE, SM_STATUT, SM_LIBELLE1, SM_LIBELLE2, SM_DATESAISIE) " +
                    "VALUES (@AG_CODEAGENCE, @SM_TELEPHONE, @SM_MESSAGE, @SM_DATEPIECE, @SM_STATUT, @SM_LIBELLE1, @SM_LIBELLE2, @SM_DATESAISIE)",
                    new object[] { "@AG_CODEAGENCE", "@SM_TELEPHONE", "@SM_MESSAGE", "@SM_DATEPIECE", "@SM_STATUT", "@SM_LIBELLE1", "@SM_LIBELLE2", "@SM_DATESAISIE" },
                    new object[] { AG_CODEAGENCE, SM_TELEPHONE, SM_MESSAGE, SM_DATEPIECE.ToString("yyyy-MM-dd"), SM_STATUT, SL_LIBELLE1, SL_LIBELLE2, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
                clsParams.SL_RESULTAT = "TRUE";
                clsParams.SL_MESSAGE = "";
            }
            catch (Exception E)
            {
                clsParams.SL_RESULTAT = "FALSE";
                clsParams.SL_MESSAGE = E.Message;
            }
            return clsParams;
        }
    }
}
