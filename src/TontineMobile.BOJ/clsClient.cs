/*
 * Holds a client's identity and contact details with the agency, operator and client type, plus
 * the three SL_ status strings; every property is a string that starts null.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Client
    /// </summary>
    public class clsClient
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string CL_IDCLIENT { get; set; }
        public string CL_CODECLIENT { get; set; }
        public string CL_NOMCLIENT { get; set; }
        public string CL_PRENOMSCLIENT { get; set; }
        public string CL_TELEPHONE { get; set; }
        public string CL_EMAIL { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public string CL_TYPECLIENT { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
