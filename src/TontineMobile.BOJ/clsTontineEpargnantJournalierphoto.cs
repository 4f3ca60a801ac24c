/*
 * Holds a daily saver's photo and signature as raw byte arrays with agency, saver and operator
 * codes; TYPEOPERATION is its only int and it has no SL_ fields.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Photo et signature d'un epargnant journalier
    /// </summary>
    public class clsTontineEpargnantJournalierphoto
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string EJ_IDEPARGNANTJOURNALIER { get; set; }
        public byte[] EJ_PHOTO { get; set; }
        public byte[] EJ_SIGNATURE { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public int TYPEOPERATION { get; set; }
        #endregion
    }
}
