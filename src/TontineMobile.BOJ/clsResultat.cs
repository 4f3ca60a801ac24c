/*
 * Returns a name, first names and a slip number from a subscription or a posting, plus the SL_
 * status strings; all are strings that start null.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Resultat d'une souscription ou d'une comptabilisation
    /// </summary>
    public class clsResultat
    {
        #region Les Propriétés
        public string SL_NOM { get; set; }
        public string SL_PRENOMS { get; set; }
        public string SL_NUMEROBORDERAU { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
