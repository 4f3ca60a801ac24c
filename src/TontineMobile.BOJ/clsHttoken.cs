namespace TontineMobile.BOJ
{
    /// <summary>
    /// Jeton (code de validation a usage unique) d'une operation d'un epargnant
    /// </summary>
    public class clsHttoken
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string EJ_IDEPARGNANTJOURNALIER { get; set; }
        public string TK_CODETYPEOPERATION { get; set; }
        public string TK_TOKEN { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
