/*
 * Links an account code to its agency and client id, with the SL_ status strings; all six
 * properties are strings that start null.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Compte d'un client
    /// </summary>
    public class clsMiccompte
    {
        #region Les Propriétés
        public string CO_CODECOMPTE { get; set; }
        public string AG_CODEAGENCE { get; set; }
        public string CL_IDCLIENT { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
