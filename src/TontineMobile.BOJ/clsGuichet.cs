/*
 * Holds a cash desk's code and label with its agency and operator codes, plus the SL_ status
 * strings; every property is a plain string that starts null.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Guichet (caisse) d'une agence
    /// </summary>
    public class clsGuichet
    {
        #region Les Propriétés
        public string GU_CODEGUICHET { get; set; }
        public string AG_CODEAGENCE { get; set; }
        public string GU_LIBELLE { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
