namespace TontineMobile.BOJ
{
    /// <summary>
    /// Type de schema comptable d'un objet et d'un type d'operation
    /// </summary>
    public class clsTypeschemacomptable
    {
        #region Les Propriétés
        public string TS_CODETYPESCHEMACOMPTABLE { get; set; }
        public string TS_LIBELLE { get; set; }
        public string TS_PREFIXECOMPTE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
