/*
 * Records a mobile number subscribed for a client's account or card: subscription code, agency,
 * saver and client ids, account and card codes, phone, subscription type, ID_CLIENTSIG and status.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Numero mobile souscrit pour le compte ou la carte d'un client
    /// </summary>
    public class clsNumeroMobileMappe
    {
        #region Les Propriétés
        public string SO_CODESOUSCRIPTION { get; set; }
        public string AG_CODEAGENCE { get; set; }
        public string EJ_IDEPARGNANTJOURNALIER { get; set; }
        public string CO_CODECOMPTE { get; set; }
        public string CT_CODECARTE { get; set; }
        public string SO_TELEPHONE { get; set; }
        /// <summary>
        /// SO_TYPESOUSCRIPTION is a free string; nothing in this class ties it to whether
        /// CO_CODECOMPTE or CT_CODECARTE is filled.
        /// </summary>
        public string SO_TYPESOUSCRIPTION { get; set; }
        public string ID_CLIENTSIG { get; set; }
        public string CL_IDCLIENT { get; set; }
        public string SO_STATUT { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
