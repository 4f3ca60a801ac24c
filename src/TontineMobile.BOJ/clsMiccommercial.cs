/*
 * Holds a commercial's id, agency, combined name and phone, plus the SL_ status strings;
 * clsListedesclients and the deferred parameter classes carry a field with the same name,
 * CM_IDCOMMERCIAL.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Commercial (agent collecteur)
    /// </summary>
    public class clsMiccommercial
    {
        #region Les Propriétés
        public string CM_IDCOMMERCIAL { get; set; }
        public string AG_CODEAGENCE { get; set; }
        public string CM_NOMPRENOM { get; set; }
        public string CM_TELEPHONE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
