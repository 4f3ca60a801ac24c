/*
 * Read-only reports on accounts and operations: account lists and statements, the operator's daily
 * sheet (brouillard), receipt reprints, carnets and cards, saver lists, tontine credits and
 * transfers, and the point-of-sale network. Most methods hand a query and matching name and value
 * arrays to pvpListe. Optional filters are written as (IFNULL(@X, '') = '' OR column = @X), so a
 * null or empty argument disables that filter. Day arguments go through pvpDateIso before being
 * compared with the stored date text, and several lists are capped by a LIMIT parameter.
 */
using System.Collections.Generic;
using System.Data;
using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WSBLL
{
    /// <summary>
    /// Releves, brouillard, reedition des recus et listes sur les operations, cartes, clients et reseau
    /// </summary>
    public partial class clsTontinewebWSBLL
    {
        #region Releves et brouillard
        //------------------------------------------------------------------------------
        //Comptes du client de code CL_CODECLIENT (et de l'epargnant de meme code)
        //------------------------------------------------------------------------------
        public List<clsMiccompte> pvgSelectPourReleveCompte(clsDonnee clsDonnee, string[] vppParametre)
        {
            // Each result row is mapped to a clsMiccompte; no match gives an empty list, not an
            // error.
            List<clsMiccompte> vlpComptes = new List<clsMiccompte>();
            // The UNION adds the account of the saver whose code equals the client code. Its third
            // column lands under the first SELECT's name, CL_IDCLIENT, so a saver id is returned
            // as CL_IDCLIENT. UNION also removes identical rows, and savers without an account are
            // left out. vppParametre must hold the agency, then the client code.
            foreach (DataRow vlpLigne in clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT O.CO_CODECOMPTE, O.AG_CODEAGENCE, O.CL_IDCLIENT FROM MICCOMPTE O INNER JOIN MICCLIENT C ON C.CL_IDCLIENT = O.CL_IDCLIENT WHERE C.AG_CODEAGENCE = @AG_CODEAGENCE AND C.CL_CODECLIENT = @CL_CODECLIENT " +
                "UNION SELECT CO_CODECOMPTE, AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER FROM EPARGNANTJOURNALIER WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND EJ_CODEEPARGNANTJOURNALIER = @CL_CODECLIENT AND IFNULL(CO_CODECOMPTE, '') <> ''",
                new object[] { "@AG_CODEAGENCE", "@CL_CODECLIENT" }, vppParametre).Tables[0].Rows)
                vlpComptes.Add(pvpLigneVersObjet<clsMiccompte>(vlpLigne));
            // The list keeps query order, with no sorting applied here.
            return vlpComptes;
        }

        //------------------------------------------------------------------------------
        //Releve du compte (de la carte CT_IDCARTE si elle est donnee) entre deux dates, au plus MC_NBRELIGNE lignes
        //------------------------------------------------------------------------------
        public List<clsTontinewebUserTransaction> pvgUserTransaction(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string OP_CODEOPERATEUR, string CL_IDCLIENT, string MB_IDTIERS, string CL_CODECLIENT,
            string CO_CODECOMPTE, string MC_DATEPIECE1, string MC_DATEPIECE2, int MC_NBRELIGNE, string CT_IDCARTE)
        {
            // Only the account, the optional card and the date range filter the rows. BETWEEN is
            // inclusive on both days. In SQLite, a LIMIT of 0 returns no row and a negative value
            // removes the cap. Dates go through pvpDateIso, the same conversion pvgReedition uses
            // to compare MC_DATEPIECE as text.
            return pvpListe<clsTontinewebUserTransaction>(clsDonnee, LG_CODELANGUE, pvpColonnesMouvement +
                "WHERE CO_CODECOMPTE = @CO_CODECOMPTE AND (IFNULL(@CT_IDCARTE, '') = '' OR CT_IDCARTE = @CT_IDCARTE) AND MC_DATEPIECE BETWEEN @MC_DATEPIECE1 AND @MC_DATEPIECE2 " +
                "ORDER BY MC_DATEPIECE, MC_IDMOUVEMENT LIMIT @MC_NBRELIGNE",
                new object[] { "@CO_CODECOMPTE", "@CT_IDCARTE", "@MC_DATEPIECE1", "@MC_DATEPIECE2", "@MC_NBRELIGNE" },
                new object[] { CO_CODECOMPTE, CT_IDCARTE, pvpDateIso(MC_DATEPIECE1), pvpDateIso(MC_DATEPIECE2), MC_NBRELIGNE });
        }

        //------------------------------------------------------------------------------
        //Brouillard : mouvements de l'operateur dans l'agence ce jour
        //------------------------------------------------------------------------------
        public List<clsTontinewebUserTransaction> pvgBrouillard(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string OP_CODEOPERATEUR, string DATEJOURNEE)
        {
            // The date is compared for equality, so only movements of that single day are
            // returned, in entry order.
            return pvpListe<clsTontinewebUserTransaction>(clsDonnee, LG_CODELANGUE, pvpColonnesMouvement +
                "WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND OP_CODEOPERATEUR = @OP_CODEOPERATEUR AND MC_DATEPIECE = @MC_DATEPIECE ORDER BY MC_IDMOUVEMENT",
                new object[] { "@AG_CODEAGENCE", "@OP_CODEOPERATEUR", "@MC_DATEPIECE" }, new object[] { AG_CODEAGENCE, OP_CODEOPERATEUR, pvpDateIso(DATEJOURNEE) });
        }

        //------------------------------------------------------------------------------
        //Recu de la piece de l'agence a cette date, et son message (SMS, e-mail)
        //------------------------------------------------------------------------------
        public List<clsReedition> pvgReedition(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string MC_DATEPIECE, string MC_NUMPIECE, string SL_LOGIN, string SL_MOTDEPASSE)
        {
            // Keeps error lines from pvpReedition (SL_RESULTAT "FALSE") and the lines whose date
            // equals the requested day, so an error from pvpReedition passes through to the
            // caller.
            List<clsReedition> vlpLignes = pvpReedition(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, MC_NUMPIECE).FindAll(r => r.SL_RESULTAT == "FALSE" || r.MC_DATEPIECE == pvpDateIso(MC_DATEPIECE));
            // If the piece exists but not on that day, the result is error WSB0001.
            if (vlpLignes.Count == 0)
                return new List<clsReedition> { pvpErreur<clsReedition>(clsDonnee, LG_CODELANGUE, "WSB0001") };
            // Only the first line gets the extra fields. It is the same object held in the list,
            // so the changes appear in the returned list.
            clsReedition clsReedition = vlpLignes[0];
            clsReedition.OB_NOMOBJET = "";
            // SL_LIBELLE1 carries the movement side and SL_LIBELLE2 the piece number.
            clsReedition.SL_LIBELLE1 = clsReedition.MC_SENS;
            clsReedition.SL_LIBELLE2 = MC_NUMPIECE;
            // The client message is the first text pvpTexteModeleSms builds from the "REEDITION"
            // template with this line's date, label, amount and account.
            clsReedition.SL_MESSAGECLIENT = pvpTexteModeleSms(clsDonnee, LG_CODELANGUE, "REEDITION", MC_NUMPIECE, clsReedition.MC_DATEPIECE, clsReedition.MC_LIBELLE, clsReedition.MC_MONTANT, clsReedition.CO_CODECOMPTE)[0];
            // All kept lines are returned, not just the enriched one.
            return vlpLignes;
        }
        #endregion

        #region Cartes, clients, operations et reseau
        //------------------------------------------------------------------------------
        //Carnets de l'epargnant de code CL_CODECLIENT (de l'operateur OP_CODEOPERATEUR s'il est donne)
        //------------------------------------------------------------------------------
        public List<clsTontineCarnet> pvgSelectCarnetsClient(clsDonnee clsDonnee, string AG_CODEAGENCE, string LG_CODELANGUE, string CL_CODECLIENT, string OP_CODEOPERATEUR)
        {
            // The saver is matched by code through the join. The LEFT JOIN keeps cards without a
            // carnet type, with TC_LIBELLE null. The operator filter applies only when one is
            // given.
            return pvpListe<clsTontineCarnet>(clsDonnee, LG_CODELANGUE,
                "SELECT C.*, T.TC_LIBELLE FROM TONTINECARTE C INNER JOIN EPARGNANTJOURNALIER E ON E.EJ_IDEPARGNANTJOURNALIER = C.EJ_IDEPARGNANTJOURNALIER " +
                "LEFT JOIN TONTINECARTETYPECARNET T ON T.TC_CODECARTETYPECARNET = C.TC_CODECARTETYPECARNET WHERE C.AG_CODEAGENCE = @AG_CODEAGENCE AND E.EJ_CODEEPARGNANTJOURNALIER = @CL_CODECLIENT " +
                "AND (IFNULL(@OP_CODEOPERATEUR, '') = '' OR C.OP_CODEOPERATEUR = @OP_CODEOPERATEUR) ORDER BY C.CT_CODECARTE",
                new object[] { "@AG_CODEAGENCE", "@CL_CODECLIENT", "@OP_CODEOPERATEUR" }, new object[] { AG_CODEAGENCE, CL_CODECLIENT, OP_CODEOPERATEUR });
        }

        //------------------------------------------------------------------------------
        //Portefeuille du commercial : ses cartes, d'un client ou d'une carte s'ils sont donnes
        //------------------------------------------------------------------------------
        public List<clsTontineCarte> pvgSituationportefeuilleclient(clsDonnee clsDonnee, string AG_CODEAGENCE, string CL_CODECLIENT, string CT_CODECARTE, string DATEJOURNEE, string CM_IDCOMMERCIAL, string LG_CODELANGUE, string OP_CODEOPERATEUR)
        {
            // With commercial, client and card all empty, every card of the agency is returned,
            // ordered by card code.
            return pvpListe<clsTontineCarte>(clsDonnee, LG_CODELANGUE,
                "SELECT C.*, E.EJ_CODEEPARGNANTJOURNALIER, E.EJ_NOMEPARGNANTJOURNALIER, E.EJ_PRENOMEPARGNANTJOURNALIER FROM TONTINECARTE C " +
                "INNER JOIN EPARGNANTJOURNALIER E ON E.EJ_IDEPARGNANTJOURNALIER = C.EJ_IDEPARGNANTJOURNALIER WHERE C.AG_CODEAGENCE = @AG_CODEAGENCE " +
                "AND (IFNULL(@CM_IDCOMMERCIAL, '') = '' OR C.CM_IDCOMMERCIAL = @CM_IDCOMMERCIAL) AND (IFNULL(@CL_CODECLIENT, '') = '' OR E.EJ_CODEEPARGNANTJOURNALIER = @CL_CODECLIENT) " +
                "AND (IFNULL(@CT_CODECARTE, '') = '' OR C.CT_CODECARTE = @CT_CODECARTE) ORDER BY C.CT_CODECARTE",
                new object[] { "@AG_CODEAGENCE", "@CM_IDCOMMERCIAL", "@CL_CODECLIENT", "@CT_CODECARTE" }, new object[] { AG_CODEAGENCE, CM_IDCOMMERCIAL, CL_CODECLIENT, CT_CODECARTE });
        }

        //------------------------------------------------------------------------------
        //Epargnants de l'agence crees entre deux dates, filtres par point de vente, code, telephone, nom, prenom et operateur
        //quand ils sont donnes, au plus NOMBRELIGNE lignes (le type d'etat ne change pas les lignes)
        //------------------------------------------------------------------------------
        public List<clsListedesclients> pvgListeDesClients(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string PV_CODEPOINTVENTE, string CL_CODECLIENT, string CL_TELEPHONE, string CL_NOMCLIENT,
            string CL_PRENOMCLIENT, string DATEJOURNEE1, string DATEJOURNEE2, int NOMBRELIGNE, string OP_CODEOPERATEUR, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string ET_TYPEETAT)
        {
            // Name and first name are substring matches: "AN" matches any name containing it, and
            // an empty filter matches all (SQLite LIKE ignores ASCII case). First names are
            // wrapped in IFNULL so a null first name still matches, but a null last name never
            // matches. Creation dates are inclusive, and NOMBRELIGNE caps the count.
            return pvpListe<clsListedesclients>(clsDonnee, LG_CODELANGUE,
                "SELECT AG_CODEAGENCE, PV_CODEPOINTVENTE, EJ_IDEPARGNANTJOURNALIER, EJ_CODEEPARGNANTJOURNALIER, EJ_NOMEPARGNANTJOURNALIER, EJ_PRENOMEPARGNANTJOURNALIER, EJ_TELEPHONE, OP_CODEOPERATEUR, CM_IDCOMMERCIAL, " +
                "EJ_DATECREATION, EJ_STATUT FROM EPARGNANTJOURNALIER WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND EJ_DATECREATION BETWEEN @DATEJOURNEE1 AND @DATEJOURNEE2 " +
                "AND (IFNULL(@PV_CODEPOINTVENTE, '') = '' OR PV_CODEPOINTVENTE = @PV_CODEPOINTVENTE) AND (IFNULL(@CL_CODECLIENT, '') = '' OR EJ_CODEEPARGNANTJOURNALIER = @CL_CODECLIENT) " +
                "AND (IFNULL(@CL_TELEPHONE, '') = '' OR EJ_TELEPHONE = @CL_TELEPHONE) AND EJ_NOMEPARGNANTJOURNALIER LIKE '%' || IFNULL(@CL_NOMCLIENT, '') || '%' " +
                "AND IFNULL(EJ_PRENOMEPARGNANTJOURNALIER, '') LIKE '%' || IFNULL(@CL_PRENOMCLIENT, '') || '%' AND (IFNULL(@OP_CODEOPERATEUR, '') = '' OR OP_CODEOPERATEUR = @OP_CODEOPERATEUR) " +
                "ORDER BY EJ_CODEEPARGNANTJOURNALIER LIMIT @NOMBRELIGNE",
                new object[] { "@AG_CODEAGENCE", "@DATEJOURNEE1", "@DATEJOURNEE2", "@PV_CODEPOINTVENTE", "@CL_CODECLIENT", "@CL_TELEPHONE", "@CL_NOMCLIENT", "@CL_PRENOMCLIENT", "@OP_CODEOPERATEUR", "@NOMBRELIGNE" },
                new object[] { AG_CODEAGENCE, pvpDateIso(DATEJOURNEE1), pvpDateIso(DATEJOURNEE2), PV_CODEPOINTVENTE, CL_CODECLIENT, CL_TELEPHONE, CL_NOMCLIENT, CL_PRENOMCLIENT, OP_CODEOPERATEUR, NOMBRELIGNE });
        }

        private const string pvpFiltresEpargnantCarte = "AND (IFNULL(@CL_CODECLIENT, '') = '' OR E.EJ_CODEEPARGNANTJOURNALIER = @CL_CODECLIENT) AND (IFNULL(@CT_CODECARTE, '') = '' OR C.CT_CODECARTE = @CT_CODECARTE) ";

        //------------------------------------------------------------------------------
        //Versements tontine de l'agence entre deux jours (credits des cartes), par epargnant, telephone et carte s'ils sont donnes
        //------------------------------------------------------------------------------
        public List<clsTransactiontontine> pvgListeDesTransactionTontine(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string CL_CODECLIENT, string CL_TELEPHONE, string CT_CODECARTE,
            string DATEJOURNEE1, string DATEJOURNEE2, string ET_TYPEETAT)
        {
            // Only credit movements linked to a card appear; the inner joins drop movements
            // without a card or whose card has no saver.
            return pvpListe<clsTransactiontontine>(clsDonnee, LG_CODELANGUE,
                "SELECT M.AG_CODEAGENCE, M.MC_NUMPIECE, M.MC_DATEPIECE, C.CT_CODECARTE, E.EJ_CODEEPARGNANTJOURNALIER, E.EJ_NOMEPARGNANTJOURNALIER, E.EJ_PRENOMEPARGNANTJOURNALIER, E.EJ_TELEPHONE, M.MC_MONTANT, " +
                "M.OP_CODEOPERATEUR FROM MOUVEMENTCOMPTABLE M INNER JOIN TONTINECARTE C ON C.CT_IDCARTE = M.CT_IDCARTE INNER JOIN EPARGNANTJOURNALIER E ON E.EJ_IDEPARGNANTJOURNALIER = C.EJ_IDEPARGNANTJOURNALIER " +
                "WHERE M.AG_CODEAGENCE = @AG_CODEAGENCE AND M.MC_SENS = 'C' AND M.MC_DATEPIECE BETWEEN @DATEJOURNEE1 AND @DATEJOURNEE2 " + pvpFiltresEpargnantCarte +
                "AND (IFNULL(@CL_TELEPHONE, '') = '' OR E.EJ_TELEPHONE = @CL_TELEPHONE) ORDER BY M.MC_DATEPIECE, M.MC_IDMOUVEMENT",
                new object[] { "@AG_CODEAGENCE", "@DATEJOURNEE1", "@DATEJOURNEE2", "@CL_CODECLIENT", "@CT_CODECARTE", "@CL_TELEPHONE" },
                new object[] { AG_CODEAGENCE, pvpDateIso(DATEJOURNEE1), pvpDateIso(DATEJOURNEE2), CL_CODECLIENT, CT_CODECARTE, CL_TELEPHONE });
        }

        //------------------------------------------------------------------------------
        //Virements vers les cartes de l'agence crees entre deux jours, par epargnant et carte s'ils sont donnes
        //------------------------------------------------------------------------------
        public List<clsTransactiontontine> pvgListeDesVirementTontine(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string CL_CODECLIENT, string CT_CODECARTE, string DATEJOURNEE1, string DATEJOURNEE2, string ET_TYPEETAT)
        {
            // Only the first ten characters of VR_DATECREATION are compared, so a stamp such as
            // "yyyy-MM-dd HH:mm:ss" counts by its day. Columns are aliased to MC_ names so
            // transfers fill the same clsTransactiontontine fields as credits. Cards are joined by
            // agency and card code.
            return pvpListe<clsTransactiontontine>(clsDonnee, LG_CODELANGUE,
                "SELECT V.AG_CODEAGENCE, V.VR_NUMEROBORDEREAUTONTINE AS MC_NUMPIECE, SUBSTR(V.VR_DATECREATION, 1, 10) AS MC_DATEPIECE, V.CT_CODECARTE, V.EJ_CODEEPARGNANTJOURNALIER, E.EJ_NOMEPARGNANTJOURNALIER, " +
                "E.EJ_PRENOMEPARGNANTJOURNALIER, E.EJ_TELEPHONE, V.VR_MONTANTTRANSACTION AS MC_MONTANT, V.VR_NUMEROTRANSACTION, V.VR_TYPEVIREMENT, V.VR_STATUT FROM VIREMENT V " +
                "INNER JOIN TONTINECARTE C ON C.AG_CODEAGENCE = V.AG_CODEAGENCE AND C.CT_CODECARTE = V.CT_CODECARTE INNER JOIN EPARGNANTJOURNALIER E ON E.EJ_IDEPARGNANTJOURNALIER = C.EJ_IDEPARGNANTJOURNALIER " +
                "WHERE V.AG_CODEAGENCE = @AG_CODEAGENCE AND SUBSTR(V.VR_DATECREATION, 1, 10) BETWEEN @DATEJOURNEE1 AND @DATEJOURNEE2 " + pvpFiltresEpargnantCarte + "ORDER BY V.VR_DATECREATION",
                new object[] { "@AG_CODEAGENCE", "@DATEJOURNEE1", "@DATEJOURNEE2", "@CL_CODECLIENT", "@CT_CODECARTE" },
                new object[] { AG_CODEAGENCE, pvpDateIso(DATEJOURNEE1), pvpDateIso(DATEJOURNEE2), CL_CODECLIENT, CT_CODECARTE });
        }

        //------------------------------------------------------------------------------
        //Reseau : points de vente et leurs agences, dont l'adresse contient CL_ADRESSEGEOGRAPHIQUE, au plus NOMBRELIGNE lignes
        //------------------------------------------------------------------------------
        public List<clsReseau> pvgReseau(clsDonnee clsDonnee, int NOMBRELIGNE, string CL_ADRESSEGEOGRAPHIQUE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION)
        {
            // A null address counts as '', so such points of sale match only an empty filter. The
            // LEFT JOIN keeps points of sale whose agency is missing, with a null name.
            // NOMBRELIGNE caps the rows after ordering by agency and point of sale.
            return pvpListe<clsReseau>(clsDonnee, "",
                "SELECT P.AG_CODEAGENCE, A.AG_RAISONSOCIAL, P.PV_CODEPOINTVENTE, P.PV_RAISONSOCIAL, P.PV_ADRESSEGEOGRAPHIQUE FROM POINTVENTE P LEFT JOIN AGENCE A ON A.AG_CODEAGENCE = P.AG_CODEAGENCE " +
                "WHERE IFNULL(P.PV_ADRESSEGEOGRAPHIQUE, '') LIKE '%' || IFNULL(@CL_ADRESSEGEOGRAPHIQUE, '') || '%' ORDER BY P.AG_CODEAGENCE, P.PV_CODEPOINTVENTE LIMIT @NOMBRELIGNE",
                new object[] { "@CL_ADRESSEGEOGRAPHIQUE", "@NOMBRELIGNE" }, new object[] { CL_ADRESSEGEOGRAPHIQUE, NOMBRELIGNE });
        }
        #endregion
    }
}
