/*
 * Holds a point of sale's code and name, plus the SL_ status strings; the link to an agency
 * appears in other classes such as clsReseau.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Point de vente d'une agence
    /// </summary>
    public class clsMicpointvente
    {
        #region Les Propriétés
        public string PV_CODEPOINTVENTE { get; set; }
        public string PV_RAISONSOCIAL { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
