/*
 * Bundles accounting entries in three separate lists of clsEtatmouvementacomptabiliser together
 * with the clsBilletage denomination lines, so a single object carries a whole batch.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Lot de mouvements comptables et de billetages a passer
    /// </summary>
    public class clsObjetversement
    {
        #region Les Propriétés
        /// <summary>
        /// None of the four lists is created here; each one is null until it is assigned.
        /// </summary>
        public System.Collections.Generic.List<clsEtatmouvementacomptabiliser> clsEtatmouvementacomptabilisers1 { get; set; }
        public System.Collections.Generic.List<clsEtatmouvementacomptabiliser> clsEtatmouvementacomptabilisers2 { get; set; }
        public System.Collections.Generic.List<clsEtatmouvementacomptabiliser> clsEtatmouvementacomptabilisers3 { get; set; }
        public System.Collections.Generic.List<clsBilletage> clsBilletages { get; set; }
        #endregion
    }
}
