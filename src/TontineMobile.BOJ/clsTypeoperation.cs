/*
 * Carries an operation-type code and its label as strings, with the three SL_ status fields.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Type d'operation
    /// </summary>
    public class clsTypeoperation
    {
        #region Les Propriétés
        public string TO_CODETYPEOPERATION { get; set; }
        public string TO_LIBELLE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
