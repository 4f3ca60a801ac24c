/*
 * Carries an agent's phone record for an agency as strings only: location and account codes, the
 * operator, the device address, a validation code and the phone number.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Telephone d'un operateur (agent) enregistre pour une agence
    /// </summary>
    public class clsTelephoneoperateur
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string PV_CODEPOINTVENTE { get; set; }
        public string CO_CODECOMPTE { get; set; }
        public string OB_NOMOBJET { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public string OP_DATEOPERATION { get; set; }
        public string OS_MACADRESSE { get; set; }
        public string OS_CODEVALIDATION { get; set; }
        public string OS_TELEPHONE { get; set; }
        public string SL_SMSOPERATEUR { get; set; }
        public string SL_LIBELLE1 { get; set; }
        public string SL_LIBELLE2 { get; set; }
        /// <summary>
        /// SL_RESULTATAPI and SL_MESSAGEAPI form a second result/message pair next to SL_RESULTAT
        /// and SL_MESSAGE, so two outcomes can travel in one object.
        /// </summary>
        public string SL_RESULTATAPI { get; set; }
        public string SL_MESSAGEAPI { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
