/*
 * Holds an agency code with its CinetPay API key, password and notification URL; each property is
 * a plain string that starts null.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Agence : acces a CinetPay
    /// </summary>
    public class clsAgence
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string AG_CINETAPIKEY { get; set; }
        public string AG_CINETAPIPWD { get; set; }
        public string AG_CINETURLNOTIFICATIONTONTINE { get; set; }
        #endregion
    }
}
