using System.Linq;

namespace TontineMobile.WSTOOLS
{
    /// <summary>
    /// Controles sur les chaines de caracteres
    /// </summary>
    public class clsChaineCaractere
    {
        public static class ClasseChaineCaractere
        {
            //------------------------------------------------------------------------------
            //Vrai si la chaine n'est faite que de chiffres (faux si elle est vide)
            //------------------------------------------------------------------------------
            public static bool isDigit(string vppChaine)
            {
                return !string.IsNullOrEmpty(vppChaine) && vppChaine.All(char.IsDigit);
            }

            //------------------------------------------------------------------------------
            //Vrai si la chaine contient une lettre (faux si elle est nulle ou vide)
            //------------------------------------------------------------------------------
            public static bool isLetter(string vppChaine)
            {
                return !string.IsNullOrEmpty(vppChaine) && vppChaine.Any(char.IsLetter);
            }
        }
    }
}
