using System.Collections.Generic;
using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WSBLL
{
    /// <summary>
    /// Regles de gestion des cartes (carnets) de tontine
    /// </summary>
    public partial class clsTontinewebWSBLL
    {
        #region Cartes
        //------------------------------------------------------------------------------
        //Cartes de l'agence : de l'epargnant de code CL_CODECLIENT, ou du commercial CM_IDCOMMERCIAL (TYPEOPERATION "02");
        //la carte CT_CODECARTE seule si elle est donnee
        //------------------------------------------------------------------------------
        public List<clsTontineCarte> pvgSelectCarteCarnet(clsDonnee clsDonnee, string AG_CODEAGENCE, string CL_CODECLIENT, string CT_CODECARTE, string DATEJOURNEE, string LG_CODELANGUE, string OP_CODEOPERATEUR, string CM_IDCOMMERCIAL, string TYPEOPERATION)
        {
            return pvpListe<clsTontineCarte>(clsDonnee, LG_CODELANGUE,
                "SELECT C.*, E.EJ_CODEEPARGNANTJOURNALIER, E.EJ_NOMEPARGNANTJOURNALIER, E.EJ_PRENOMEPARGNANTJOURNALIER FROM TONTINECARTE C " +
                "INNER JOIN EPARGNANTJOURNALIER E ON E.EJ_IDEPARGNANTJOURNALIER = C.EJ_IDEPARGNANTJOURNALIER WHERE C.AG_CODEAGENCE = @AG_CODEAGENCE " +
                "AND ((@TYPEOPERATION = '02' AND C.CM_IDCOMMERCIAL = @CM_IDCOMMERCIAL) OR (@TYPEOPERATION <> '02' AND E.EJ_CODEEPARGNANTJOURNALIER = @CL_CODECLIENT)) " +
                "AND (@CT_CODECARTE = '' OR C.CT_CODECARTE = @CT_CODECARTE) ORDER BY C.CT_CODECARTE",
                new object[] { "@AG_CODEAGENCE", "@TYPEOPERATION", "@CM_IDCOMMERCIAL", "@CL_CODECLIENT", "@CT_CODECARTE" },
                new object[] { AG_CODEAGENCE, TYPEOPERATION, CM_IDCOMMERCIAL, CL_CODECLIENT, CT_CODECARTE });
        }
        #endregion
    }
}
