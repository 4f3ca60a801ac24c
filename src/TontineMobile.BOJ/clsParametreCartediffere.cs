/*
 * Carries what is needed to create a card later: language, agency, operator, saver and commercial
 * ids, working day, card type, carnet and periodicity codes, duration, login and password, MAC
 * address and operation type.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Carte creee hors connexion, a creer en differe
    /// </summary>
    public class clsParametreCartediffere
    {
        #region Les Propriétés
        public string LG_CODELANGUE { get; set; }
        public string AG_CODEAGENCE { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public string EJ_IDEPARGNANTJOURNALIER { get; set; }
        public string DATEJOURNEE { get; set; }
        public string CM_IDCOMMERCIAL { get; set; }
        public string MI_VALEUR { get; set; }
        public string TY_CODETYPECARTE { get; set; }
        public string CT_IDCARTECARNET { get; set; }
        public string CT_DUREE { get; set; }
        public string PE_CODEPERIODICITE { get; set; }
        public string TC_CODECARTETYPECARNET { get; set; }
        public string SL_LOGIN { get; set; }
        /// <summary>
        /// Named SL_MOTPASSE here, while clsParametreClientdiffere and clsParametreVersementdiffere
        /// use SL_MOTDEPASSE; mapping code must use each name exactly as written.
        /// </summary>
        public string SL_MOTPASSE { get; set; }
        public string OS_MACADRESSE { get; set; }
        public string TYPEOPERATION { get; set; }
        #endregion
    }
}
