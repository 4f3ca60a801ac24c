namespace TontineMobile.BOJ
{
    /// <summary>
    /// Objet d'envoi des parametres
    /// </summary>
    public class clsObjetEnvoi
    {
        #region Les Propriétés
        public string OE_D { get; set; }
        public string OE_X { get; set; }
        public string[] OE_PARAM { get; set; }
        #endregion
    }
}
