/*
 * Holds one accounting-schema row as flat string properties with no logic of its own: SC_ fields
 * for the schema line, TS_ fields taken from its schema type, and three SL_ fields carrying a
 * message code, result and message beside the data.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Ligne d'un schema comptable, ou type de schema comptable
    /// </summary>
    public class clsSchemacomptable
    {
        #region Les Propriétés
        public string SC_CODESCHEMACOMPTABLE { get; set; }
        public string SC_SCHEMACOMPTABLECODE { get; set; }
        public string SC_NUMEROORDRE { get; set; }
        /// <summary>
        /// TS_CODETYPESCHEMACOMPTABLE and TS_CODETYPESCHEMACOMPTABLESUIVANT both hold schema-type
        /// codes, so one row can refer to a second type besides its own.
        /// </summary>
        public string TS_CODETYPESCHEMACOMPTABLE { get; set; }
        public string TS_LIBELLE { get; set; }
        public string TS_PREFIXECOMPTE { get; set; }
        public string JO_CODEJOURNAL { get; set; }
        public string CD_CODECONDITION { get; set; }
        public string ML_CODEMONTANTCALCULER { get; set; }
        public string SC_SENS { get; set; }
        public string SC_COMPTABILISATIONJOURNAL { get; set; }
        /// <summary>
        /// SC_MONTANTNUMERIQUE is a string like every property here, so any numeric use needs
        /// parsing by the caller.
        /// </summary>
        public string SC_MONTANTNUMERIQUE { get; set; }
        public string SC_BLOCAGECOMPTE { get; set; }
        public string SC_LIGNECACHEE { get; set; }
        public string SC_AFFICHER { get; set; }
        public string PL_CODENUMCOMPTE { get; set; }
        public string SC_LIBELLE { get; set; }
        public string TS_CODETYPESCHEMACOMPTABLESUIVANT { get; set; }
        public string SC_SENSBILLETAGE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
