/*
 * Handles an agency's tontine cards through clsDonnee with parameterized SQL: listing cards,
 * creating one for an existing saver, and charging its printing fee. Creation takes the agency's
 * next card number and inserts a single TONTINECARTE row; printing finds the card and its type's
 * fee, posts a two-movement piece under one piece number, then stamps the print date. Each write
 * method answers with a one-item list: an error item under its own message code, or WSB0010 with
 * TRUE.
 */
using System;
using System.Collections.Generic;
using System.Data;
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
            // TYPEOPERATION "02" selects by CM_IDCOMMERCIAL and ignores CL_CODECLIENT; any other
            // value selects by saver code. An empty CT_CODECARTE keeps every match. E.g.
            // TYPEOPERATION "01", CL_CODECLIENT "C1" and CT_CODECARTE "" return all of C1's cards
            // in the agency, ordered by card code.
            return pvpListe<clsTontineCarte>(clsDonnee, LG_CODELANGUE,
                "SELECT C.*, E.EJ_CODEEPARGNANTJOURNALIER, E.EJ_NOMEPARGNANTJOURNALIER, E.EJ_PRENOMEPARGNANTJOURNALIER FROM TONTINECARTE C " +
                "INNER JOIN EPARGNANTJOURNALIER E ON E.EJ_IDEPARGNANTJOURNALIER = C.EJ_IDEPARGNANTJOURNALIER WHERE C.AG_CODEAGENCE = @AG_CODEAGENCE " +
                "AND ((@TYPEOPERATION = '02' AND C.CM_IDCOMMERCIAL = @CM_IDCOMMERCIAL) OR (@TYPEOPERATION <> '02' AND E.EJ_CODEEPARGNANTJOURNALIER = @CL_CODECLIENT)) " +
                "AND (@CT_CODECARTE = '' OR C.CT_CODECARTE = @CT_CODECARTE) ORDER BY C.CT_CODECARTE",
                new object[] { "@AG_CODEAGENCE", "@TYPEOPERATION", "@CM_IDCOMMERCIAL", "@CL_CODECLIENT", "@CT_CODECARTE" },
                new object[] { AG_CODEAGENCE, TYPEOPERATION, CM_IDCOMMERCIAL, CL_CODECLIENT, CT_CODECARTE });
        }

        //------------------------------------------------------------------------------
        //Nouvelle carte de l'epargnant (code suivant de l'agence sur 8 chiffres, identifiant agence + code)
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebResultat> pvgCreationCarteTontine(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string OP_CODEOPERATEUR, string EJ_IDEPARGNANTJOURNALIER, string DATEJOURNEE,
            string CM_IDCOMMERCIAL, string MI_VALEUR, string TY_CODETYPECARTE, string CT_IDCARTECARNET, string CT_DUREE, string PE_CODEPERIODICITE, string TC_CODECARTETYPECARNET, string TYPEOPERATION)
        {
            // The saver must belong to this agency; otherwise nothing is written and only a
            // WSB0018 error item is returned.
            if (Convert.ToInt32(clsDonnee.pvgExecuterRequeteScalaire("SELECT COUNT(*) FROM EPARGNANTJOURNALIER WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND EJ_IDEPARGNANTJOURNALIER = @EJ_IDEPARGNANTJOURNALIER",
                    new object[] { "@AG_CODEAGENCE", "@EJ_IDEPARGNANTJOURNALIER" }, new object[] { AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER })) == 0)
                return new List<clsMiccomptewebResultat> { pvpErreur<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0018") };

            // The next number is padded to at least eight digits, so 42 becomes 00000042; a number
            // past 99999999 would give nine digits.
            string CT_CODECARTE = pvpCodeSuivant(clsDonnee, "TONTINECARTE", "CT_CODECARTE", AG_CODEAGENCE).ToString("00000000");
            // CT_IDCARTE is agency code plus card code with no separator. Empty MI_VALEUR or
            // CT_DUREE are stored as NULL; other values go through double.Parse and int.Parse with
            // the current culture, and a non-numeric one throws while the arguments are built,
            // before the insert runs.
            clsDonnee.pvgExecuterRequete(
                "INSERT INTO TONTINECARTE (CT_IDCARTE, AG_CODEAGENCE, CT_CODECARTE, EJ_IDEPARGNANTJOURNALIER, CM_IDCOMMERCIAL, OP_CODEOPERATEUR, MI_VALEUR, TY_CODETYPECARTE, CT_IDCARTECARNET, CT_DUREE, " +
                "PE_CODEPERIODICITE, TC_CODECARTETYPECARNET, CT_DATECREATION) VALUES (@CT_IDCARTE, @AG_CODEAGENCE, @CT_CODECARTE, @EJ_IDEPARGNANTJOURNALIER, @CM_IDCOMMERCIAL, @OP_CODEOPERATEUR, @MI_VALEUR, " +
                "@TY_CODETYPECARTE, @CT_IDCARTECARNET, @CT_DUREE, @PE_CODEPERIODICITE, @TC_CODECARTETYPECARNET, @CT_DATECREATION)",
                new object[] { "@CT_IDCARTE", "@AG_CODEAGENCE", "@CT_CODECARTE", "@EJ_IDEPARGNANTJOURNALIER", "@CM_IDCOMMERCIAL", "@OP_CODEOPERATEUR", "@MI_VALEUR", "@TY_CODETYPECARTE", "@CT_IDCARTECARNET", "@CT_DUREE",
                    "@PE_CODEPERIODICITE", "@TC_CODECARTETYPECARNET", "@CT_DATECREATION" },
                new object[] { AG_CODEAGENCE + CT_CODECARTE, AG_CODEAGENCE, CT_CODECARTE, EJ_IDEPARGNANTJOURNALIER, CM_IDCOMMERCIAL, OP_CODEOPERATEUR, string.IsNullOrEmpty(MI_VALEUR) ? (object)null : double.Parse(MI_VALEUR),
                    TY_CODETYPECARTE, CT_IDCARTECARNET, string.IsNullOrEmpty(CT_DUREE) ? (object)null : int.Parse(CT_DUREE), PE_CODEPERIODICITE, TC_CODECARTETYPECARNET, pvpDateIso(DATEJOURNEE) });
            return new List<clsMiccomptewebResultat> { pvpMessage<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0010", "TRUE") };
        }

        //------------------------------------------------------------------------------
        //Impression de la carte de l'epargnant de code CL_CODECLIENT : les frais du type de carte sont passes en une piece
        //(debit du compte de l'epargnant, credit de l'operateur) et la date d'impression est notee sur la carte
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebResultat> pvgComptabilisationImpression(clsDonnee clsDonnee, string AG_CODEAGENCE, string CL_CODECLIENT, string CT_CODECARTE, string DATEJOURNEE, string DI_DATEIMPRESSION,
            string OP_CODEOPERATEUR, string LG_CODELANGUE, string CA_AUTORISATION)
        {
            // The joins require the card to be in this agency and owned by the saver with code
            // CL_CODECLIENT; the LEFT JOIN with IFNULL means a card with no matching type still
            // returns a row, with a fee of 0 and '' for a missing account or sales point.
            DataTable vlpCarte = clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT C.CT_IDCARTE, E.EJ_IDEPARGNANTJOURNALIER, IFNULL(E.CO_CODECOMPTE, '') AS CO_CODECOMPTE, IFNULL(E.PV_CODEPOINTVENTE, '') AS PV_CODEPOINTVENTE, IFNULL(T.TC_MONTANTFRAIS, 0) AS TC_MONTANTFRAIS " +
                "FROM TONTINECARTE C INNER JOIN EPARGNANTJOURNALIER E ON E.EJ_IDEPARGNANTJOURNALIER = C.EJ_IDEPARGNANTJOURNALIER " +
                "LEFT JOIN TONTINECARTETYPECARNET T ON T.TC_CODECARTETYPECARNET = C.TC_CODECARTETYPECARNET " +
                "WHERE C.AG_CODEAGENCE = @AG_CODEAGENCE AND C.CT_CODECARTE = @CT_CODECARTE AND E.EJ_CODEEPARGNANTJOURNALIER = @CL_CODECLIENT",
                new object[] { "@AG_CODEAGENCE", "@CT_CODECARTE", "@CL_CODECLIENT" }, new object[] { AG_CODEAGENCE, CT_CODECARTE, CL_CODECLIENT }).Tables[0];
            // Any mismatch of card, saver or agency returns one WSB0021 error item and posts
            // nothing.
            if (vlpCarte.Rows.Count == 0)
                return new List<clsMiccomptewebResultat> { pvpErreur<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0021") };

            DataRow vlpLigne = vlpCarte.Rows[0];
            // The fee comes from the card type, never from the caller; a fee of 500 is posted as
            // 500 on both movements below, so debit and credit are equal.
            double MC_MONTANT = Convert.ToDouble(vlpLigne["TC_MONTANTFRAIS"]);
            // One array is built once and handed to both movements, so they share the piece number
            // from pvpNumeroPiece, the journee date and the label naming the card.
            object[] vlpPiece = { AG_CODEAGENCE, pvpNumeroPiece(clsDonnee, AG_CODEAGENCE), pvpDateIso(DATEJOURNEE), vlpLigne["PV_CODEPOINTVENTE"], "IMPRESSION",
                "Impression de la carte " + CT_CODECARTE, CT_CODECARTE, "", "", "" };
            pvpAjouterMouvement(clsDonnee, vlpPiece, 1, vlpLigne["CO_CODECOMPTE"].ToString(), vlpLigne["EJ_IDEPARGNANTJOURNALIER"].ToString(), vlpLigne["CT_IDCARTE"].ToString(), OP_CODEOPERATEUR, "D", MC_MONTANT);
            // The credit side carries no account, saver or card id; nothing here skips the posting
            // when the fee is 0.
            pvpAjouterMouvement(clsDonnee, vlpPiece, 2, "", "", "", OP_CODEOPERATEUR, "C", MC_MONTANT);
            // The card is stamped with DI_DATEIMPRESSION, which may differ from the DATEJOURNEE
            // used for the piece, and only after both movements were added.
            clsDonnee.pvgExecuterRequete("UPDATE TONTINECARTE SET CT_DATEIMPRESSION = @CT_DATEIMPRESSION WHERE CT_IDCARTE = @CT_IDCARTE",
                new object[] { "@CT_DATEIMPRESSION", "@CT_IDCARTE" }, new object[] { pvpDateIso(DI_DATEIMPRESSION), vlpLigne["CT_IDCARTE"] });
            return new List<clsMiccomptewebResultat> { pvpMessage<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0010", "TRUE") };
        }
        #endregion
    }
}
