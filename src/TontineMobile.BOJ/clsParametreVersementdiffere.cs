/*
 * Carries a deposit recorded for later posting: working day, agency, SMS operation type, saver
 * code, card, sticker data, third-party name and piece, amount, phone, operator, login, password
 * and session key, app version, signature, operation and operator types, language and MAC address.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Versement fait hors connexion, a passer en differe
    /// </summary>
    public class clsParametreVersementdiffere
    {
        #region Les Propriétés
        public string DATEJOURNEE { get; set; }
        public string AG_CODEAGENCE { get; set; }
        public string TE_CODESMSTYPEOPERATION { get; set; }
        public string EJ_CODEEPARGNANTJOURNALIER { get; set; }
        public string CT_CODECARTE { get; set; }
        public string STICKER { get; set; }
        public string ST_STICKERCODE1 { get; set; }
        public string ST_STICKERCODE2 { get; set; }
        public string MC_NOMTIERS { get; set; }
        public string PI_CODEPIECE { get; set; }
        public string MC_NUMPIECETIERS { get; set; }
        /// <summary>
        /// MONTANT is a string, so whoever posts the deposit has to parse the amount.
        /// </summary>
        public string MONTANT { get; set; }
        public string SM_TELEPHONE { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public string SL_LOGIN { get; set; }
        public string SL_MOTDEPASSE { get; set; }
        public string SL_CLESESSION { get; set; }
        public string SL_VERSIONAPK { get; set; }
        public string SIGNATURE { get; set; }
        public string TYPEOPERATION { get; set; }
        public string TYPEOPERATEUR { get; set; }
        public string LG_CODELANGUE { get; set; }
        public string OS_MACADRESSE { get; set; }
        #endregion
    }
}
