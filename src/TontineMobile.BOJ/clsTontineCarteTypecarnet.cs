namespace TontineMobile.BOJ
{
    /// <summary>
    /// Type de carte ou de carnet de tontine
    /// </summary>
    public class clsTontineCarteTypecarnet
    {
        #region Les Propriétés
        public string TC_CODECARTETYPECARNET { get; set; }
        public string TC_LIBELLE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
