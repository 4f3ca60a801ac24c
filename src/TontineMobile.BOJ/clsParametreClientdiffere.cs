/*
 * Carries a complete saver creation to be replayed later: working day, agency and operator,
 * address, nationality, marital, profession and identity-piece codes, names, birth data, contact
 * details, piece number and expiry, commercial, geolocation, operation type, session credentials,
 * app version, language, MAC address, photo and signature.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Epargnant cree hors connexion, a creer en differe avec sa photo et sa signature (base64)
    /// </summary>
    public class clsParametreClientdiffere
    {
        #region Les Propriétés
        public string DATEJOURNEE { get; set; }
        public string AG_CODEAGENCE { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public string CO_CODECOMMUNE { get; set; }
        public string EJ_ADRESSEGEOGRAPHIQUE { get; set; }
        public string PY_CODEPAYSNATIONALITE { get; set; }
        public string SM_CODESITUATIONMATRIMONIALE { get; set; }
        public string PF_CODEPROFESSION { get; set; }
        public string PI_CODEPIECE { get; set; }
        public string EJ_BOITEPOSTALE { get; set; }
        public string EJ_NOMEPARGNANTJOURNALIER { get; set; }
        public string EJ_PRENOMEPARGNANTJOURNALIER { get; set; }
        /// <summary>
        /// EJ_DATENAISSANCE, EJ_DATEEXPIRATIONPIECE and EJ_NBENFANT are strings, so the dates and
        /// the child count stay as unparsed text.
        /// </summary>
        public string EJ_DATENAISSANCE { get; set; }
        public string EJ_LIEUNAISSANCE { get; set; }
        public string EJ_TELEPHONE { get; set; }
        public string EJ_FAX { get; set; }
        public string EJ_EMAIL { get; set; }
        public string EJ_SITEWEB { get; set; }
        public string EJ_NUMPIECE { get; set; }
        public string EJ_DATEEXPIRATIONPIECE { get; set; }
        public string EJ_REGIMEMATRIMONIALE { get; set; }
        public string EJ_NBENFANT { get; set; }
        public string CM_IDCOMMERCIAL { get; set; }
        public string MI_VALEUR { get; set; }
        public string EJ_LONGITUDELATIITUDE { get; set; }
        public string TYPEOPERATION { get; set; }
        /// <summary>
        /// The login, password and session key travel with each record, so every deferred creation
        /// carries its own credentials.
        /// </summary>
        public string SL_LOGIN { get; set; }
        public string SL_MOTDEPASSE { get; set; }
        public string SL_CLESESSION { get; set; }
        public string SL_VERSIONAPK { get; set; }
        public string LG_CODELANGUE { get; set; }
        public string OS_MACADRESSE { get; set; }
        public string PHOTO { get; set; }
        public string SIGNATURE { get; set; }
        #endregion
    }
}
