/*
 * Describes one saver's tontine card as strings, joining card columns with the saver's code and
 * names; pvgCreationCarteTontine writes most of these columns and pvgSelectCarteCarnet returns
 * lists of this type.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Carte (carnet) de tontine d'un epargnant
    /// </summary>
    public class clsTontineCarte
    {
        #region Les Propriétés
        /// <summary>
        /// CT_IDCARTE is built on creation as the agency code followed by the 8-digit CT_CODECARTE,
        /// so agency 01 with code 00000042 gives 0100000042.
        /// </summary>
        public string CT_IDCARTE { get; set; }
        public string AG_CODEAGENCE { get; set; }
        public string CT_CODECARTE { get; set; }
        public string EJ_IDEPARGNANTJOURNALIER { get; set; }
        public string EJ_CODEEPARGNANTJOURNALIER { get; set; }
        public string EJ_NOMEPARGNANTJOURNALIER { get; set; }
        public string EJ_PRENOMEPARGNANTJOURNALIER { get; set; }
        public string CM_IDCOMMERCIAL { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public string MI_VALEUR { get; set; }
        public string TY_CODETYPECARTE { get; set; }
        public string CT_IDCARTECARNET { get; set; }
        public string CT_DUREE { get; set; }
        public string PE_CODEPERIODICITE { get; set; }
        public string TC_CODECARTETYPECARNET { get; set; }
        public string CT_DATECREATION { get; set; }
        public string CT_SOLDE { get; set; }
        public string CT_STATUT { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
