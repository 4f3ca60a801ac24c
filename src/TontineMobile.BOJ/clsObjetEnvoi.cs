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
        //Agence et date de la journee de travail
        public string OE_A { get; set; }
        public System.DateTime OE_J { get; set; }
        #endregion
    }
}
