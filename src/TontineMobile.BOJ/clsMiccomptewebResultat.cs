/*
 * Returns the outcome of a control: transaction number, client, account, object and point-of-sale
 * codes, the client and API messages, and the clsReedition lines for a receipt.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Resultat d'un controle ou d'un message du systeme
    /// </summary>
    public class clsMiccomptewebResultat
    {
        #region Les Propriétés
        public string SL_NUMEROTRANSACTION { get; set; }
        public string CL_IDCLIENT { get; set; }
        public string CO_CODECOMPTE { get; set; }
        public string OB_NOMOBJET { get; set; }
        public string PV_CODEPOINTVENTE { get; set; }
        public string SL_MESSAGECLIENT { get; set; }
        public string SL_RESULTATAPI { get; set; }
        public string SL_MESSAGEAPI { get; set; }
        /// <summary>
        /// The clsReeditions list starts null, so code that adds lines must create it first.
        /// </summary>
        public System.Collections.Generic.List<clsReedition> clsReeditions { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
