/*
 * Describes one accounting entry to post, with its agency, point of sale, third party, account
 * codes, piece references, scheme codes and operator; clsObjetversement groups these entries in
 * three lists.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Mouvement comptable a passer
    /// </summary>
    public class clsEtatmouvementacomptabiliser
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string PV_CODEPOINTVENTE { get; set; }
        public string MB_IDTIERS { get; set; }
        public string CO_CODECOMPTE { get; set; }
        public string PL_CODENUMCOMPTE { get; set; }
        public string EM_NUMEROSEQUENCE { get; set; }
        public string EM_REFERENCEPIECE { get; set; }
        public string EM_LIBELLEOPERATION { get; set; }
        public string EM_NOMOBJET { get; set; }
        public string TS_CODETYPESCHEMACOMPTABLE { get; set; }
        public string EM_SCHEMACOMPTABLECODE { get; set; }
        public string EM_SENSBILLETAGE { get; set; }
        public string SC_LIGNECACHEE { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public string EM_NOMTIERS { get; set; }
        public string PI_CODEPIECE { get; set; }
        public string EM_NUMPIECETIERS { get; set; }
        /// <summary>
        /// EM_DATEPIECE is a DateTime and EM_MONTANT a double, the only members that are not
        /// strings; when unset they hold DateTime.MinValue and 0.
        /// </summary>
        public System.DateTime EM_DATEPIECE { get; set; }
        public double EM_MONTANT { get; set; }
        #endregion
    }
}
