/*
 * Holds a commune's code and label with a VL_CODEVILLE value, plus the SL_ status strings; every
 * property is a string that starts null.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Commune
    /// </summary>
    public class clsCommune
    {
        #region Les Propriétés
        public string CO_CODECOMMUNE { get; set; }
        public string VL_CODEVILLE { get; set; }
        public string CO_LIBELLE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
