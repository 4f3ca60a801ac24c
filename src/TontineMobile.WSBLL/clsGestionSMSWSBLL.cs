using System;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WSBLL
{
    /// <summary>
    /// Gestion de l'envoi des SMS
    /// </summary>
    public class clsGestionSMSWSBLL
    {
        //------------------------------------------------------------------------------
        //Vrai si l'agence envoie les SMS a ses clients (AG_ENVOISMS = 'O')
        //------------------------------------------------------------------------------
        public bool pvgDecisionEnvoiSMS(clsDonnee clsDonnee, string AG_CODEAGENCE)
        {
            return Convert.ToString(clsDonnee.pvgExecuterRequeteScalaire("SELECT AG_ENVOISMS FROM AGENCE WHERE AG_CODEAGENCE = @AG_CODEAGENCE",
                new object[] { "@AG_CODEAGENCE" }, new object[] { AG_CODEAGENCE })) == "O";
        }
    }
}
