/*
 * Holds an identity-piece type as a code and a label; the deferred client and deposit records
 * carry a field with the same name, PI_CODEPIECE.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Piece d'identite
    /// </summary>
    public class clsPieceidentite
    {
        #region Les Propriétés
        public string PI_CODEPIECE { get; set; }
        public string PI_LIBELLE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
