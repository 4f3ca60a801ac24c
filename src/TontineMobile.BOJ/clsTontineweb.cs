namespace TontineMobile.BOJ
{
    /// <summary>
    /// Objet de la liste des acomptes avant les controles (aucune propriete n'est lue)
    /// </summary>
    public class clsTontineweb
    {
    }
}
