/*
 * Returns a success flag, a message and an object from a processing step; each setter overwrites
 * only the fields it takes as arguments.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Objet de retour d'un traitement : OR_BOOLEEN reste a true tant qu'aucune erreur n'est signalee
    /// </summary>
    public class clsObjetRetour
    {
        #region Les Propriétés
        /// <summary>
        /// Starts true, so a new object reports success until SetValue or SetValueMessage passes
        /// false.
        /// </summary>
        public bool OR_BOOLEEN { get; set; } = true;
        public string OR_MESSAGE { get; set; }
        public object OR_OBJET { get; set; }
        #endregion

        #region Les Méthodes
        public void SetValue(bool vppBooleen)
        {
            OR_BOOLEEN = vppBooleen;
        }

        /// <summary>
        /// Leaves OR_MESSAGE untouched, so a message set earlier survives: SetValueMessage(false,
        /// "x") followed by SetValue(true, obj) leaves true, obj and "x".
        /// </summary>
        public void SetValue(bool vppBooleen, object vppObjet)
        {
            OR_BOOLEEN = vppBooleen;
            OR_OBJET = vppObjet;
        }

        public void SetValue(bool vppBooleen, object vppObjet, string vppMessage)
        {
            SetValue(vppBooleen, vppObjet);
            OR_MESSAGE = vppMessage;
        }

        public void SetValueMessage(bool vppBooleen, string vppMessage)
        {
            OR_BOOLEEN = vppBooleen;
            OR_MESSAGE = vppMessage;
        }
        #endregion
    }
}
