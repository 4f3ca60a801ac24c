/*
 * Carries a city as strings: its code, the code of its country, its label, and the three SL_
 * status fields.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Ville
    /// </summary>
    public class clsVille
    {
        #region Les Propriétés
        public string VL_CODEVILLE { get; set; }
        public string PY_CODEPAYS { get; set; }
        public string VL_LIBELLE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
