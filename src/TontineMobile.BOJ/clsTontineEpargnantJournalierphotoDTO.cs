/*
 * Carries the same saver photo and signature as clsTontineEpargnantJournalierphoto but with both
 * images as base64 strings, and with SL_ status fields in place of TYPEOPERATION.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Photo et signature d'un epargnant journalier, en base64
    /// </summary>
    public class clsTontineEpargnantJournalierphotoDTO
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string EJ_IDEPARGNANTJOURNALIER { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public string EJ_PHOTO { get; set; }
        public string EJ_SIGNATURE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
