namespace TontineMobile.BOJ
{
    /// <summary>
    /// Parametres de l'agence (aucune propriete n'est lue)
    /// </summary>
    public class clsParametre
    {
        #region Les Propriétés
        #endregion
    }
}
