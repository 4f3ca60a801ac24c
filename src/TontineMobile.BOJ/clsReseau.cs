/*
 * Pairs an agency code and name with one of its points of sale, with that point's name and
 * address, plus the SL_ status strings, so each row describes a single network location.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Point du reseau : agence et point de vente
    /// </summary>
    public class clsReseau
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string AG_RAISONSOCIAL { get; set; }
        public string PV_CODEPOINTVENTE { get; set; }
        public string PV_RAISONSOCIAL { get; set; }
        public string PV_ADRESSEGEOGRAPHIQUE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
