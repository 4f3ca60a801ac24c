/*
 * Carries one tontine stake as strings: its code, value and label, plus the SL_ message code,
 * result and message.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Mise de tontine
    /// </summary>
    public class clsTontinemise
    {
        #region Les Propriétés
        public string MI_CODEMISE { get; set; }
        public string MI_VALEUR { get; set; }
        public string MI_LIBELLE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
