/*
 * Holds a collection periodicity as a code and a label, plus the SL_ status strings;
 * clsParametreCartediffere carries a field with the same name, PE_CODEPERIODICITE.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Periodicite de collecte
    /// </summary>
    public class clsPeriodicite
    {
        #region Les Propriétés
        public string PE_CODEPERIODICITE { get; set; }
        public string PE_LIBELLE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
