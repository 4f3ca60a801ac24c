/*
 * Handles card deposits, transfers into a card, subscriptions, simple lookups and fee
 * calculations. Deposits and transfers both start from pvpCarteEpargnant, which checks that a card
 * belongs to the saver with the given code, and both post two-line pieces through
 * pvpAjouterMouvement. A transfer is a VIREMENT row moved through statuses by successive calls
 * with TYPEOPERATION "0", "3", "4" and "5", each later step requiring the previous status. Only
 * the withdrawal step of a TONTINE transfer checks a balance and posts a piece. Subscriptions
 * share one insert whose extra columns depend on their type, and commissions read their rate and
 * minimum from PARAMETRE.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WSBLL
{
    /// <summary>
    /// Regles de gestion des versements sur les cartes, des virements vers une carte et des souscriptions
    /// </summary>
    public partial class clsTontinewebWSBLL
    {
        #region Outils
        //------------------------------------------------------------------------------
        //Code d'epargnant sur 8 chiffres quand il n'est fait que de chiffres
        //------------------------------------------------------------------------------
        private static string pvpCodeEpargnant(string EJ_CODEEPARGNANTJOURNALIER)
        {
            // A code made only of digits is reparsed and padded to 8 digits, so "42" becomes
            // "00000042", matching codes created by pvgCreationClientTontine. Anything isDigit
            // rejects is kept as is. A digit string too long for a long makes long.Parse throw.
            return clsChaineCaractere.ClasseChaineCaractere.isDigit(EJ_CODEEPARGNANTJOURNALIER) ? long.Parse(EJ_CODEEPARGNANTJOURNALIER).ToString("00000000") : EJ_CODEEPARGNANTJOURNALIER;
        }

        //------------------------------------------------------------------------------
        //Carte CT_CODECARTE de l'agence avec son epargnant; null et le code du message si elle n'existe pas
        //ou n'appartient pas a l'epargnant de code EJ_CODEEPARGNANTJOURNALIER
        //------------------------------------------------------------------------------
        private DataRow pvpCarteEpargnant(clsDonnee clsDonnee, string AG_CODEAGENCE, string CT_CODECARTE, string EJ_CODEEPARGNANTJOURNALIER, out string SL_CODEMESSAGE)
        {
            // The join brings CT_IDCARTE, CT_SOLDE and every saver column (E.*);
            // pvgVersementTontine reads point of sale, account, phone and e-mail from them. A card
            // whose saver row is missing drops out of the INNER JOIN and reads as not found.
            DataTable vlpCarte = clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT C.CT_IDCARTE, C.CT_SOLDE, E.* FROM TONTINECARTE C INNER JOIN EPARGNANTJOURNALIER E ON E.EJ_IDEPARGNANTJOURNALIER = C.EJ_IDEPARGNANTJOURNALIER " +
                "WHERE C.AG_CODEAGENCE = @AG_CODEAGENCE AND C.CT_CODECARTE = @CT_CODECARTE",
                new object[] { "@AG_CODEAGENCE", "@CT_CODECARTE" }, new object[] { AG_CODEAGENCE, CT_CODECARTE }).Tables[0];
            // Returns WSB0021 when no card matches in the agency, WSB0023 when the card's saver
            // code differs from the padded given code, and "" when both checks pass. Only the
            // first row is checked.
            SL_CODEMESSAGE = vlpCarte.Rows.Count == 0 ? "WSB0021" : vlpCarte.Rows[0]["EJ_CODEEPARGNANTJOURNALIER"].ToString() != pvpCodeEpargnant(EJ_CODEEPARGNANTJOURNALIER) ? "WSB0023" : "";
            // Callers test the row for null and then use SL_CODEMESSAGE as the error code.
            return SL_CODEMESSAGE == "" ? vlpCarte.Rows[0] : null;
        }

        //------------------------------------------------------------------------------
        //Solde d'un compte : credits moins debits de ses mouvements
        //------------------------------------------------------------------------------
        private double pvpSoldeCompte(clsDonnee clsDonnee, string CO_CODECOMPTE)
        {
            // Every movement not marked 'C' counts as a debit, and no movements give 0. For
            // example, credits of 5000 and 1000 and a debit of 2500 give 3500. The sum is filtered
            // by account code only, not by agency.
            return Convert.ToDouble(clsDonnee.pvgExecuterRequeteScalaire(
                "SELECT IFNULL(SUM(CASE MC_SENS WHEN 'C' THEN MC_MONTANT ELSE -MC_MONTANT END), 0) FROM MOUVEMENTCOMPTABLE WHERE CO_CODECOMPTE = @CO_CODECOMPTE",
                new object[] { "@CO_CODECOMPTE" }, new object[] { CO_CODECOMPTE }));
        }
        #endregion

        #region Versement sur une carte
        //------------------------------------------------------------------------------
        //Versement sur la carte de l'epargnant : une piece (credit du compte de l'epargnant pour la carte, debit de l'operateur),
        //nouveau solde de la carte, message du SMS et de l'e-mail, lignes du recu
        //------------------------------------------------------------------------------
        public List<clsResultatOperation1> pvgVersementTontine(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string TE_CODESMSTYPEOPERATION, string EJ_CODEEPARGNANTJOURNALIER, string CT_CODECARTE,
            string MI_CODEMISE, string STICKER, string ST_STICKERCODE1, string ST_STICKERCODE2, string MC_NOMTIERS, string PI_CODEPIECE, string MC_NUMPIECETIERS, string MONTANT, string SM_TELEPHONE,
            string DATEJOURNEE, string OP_CODEOPERATEUR, string SIGNATURE, string TYPEOPERATION)
        {
            string SL_CODEMESSAGE;
            // Card and ownership are checked before any parsing or writing; the error code comes
            // from pvpCarteEpargnant.
            DataRow vlpCarte = pvpCarteEpargnant(clsDonnee, AG_CODEAGENCE, CT_CODECARTE, EJ_CODEEPARGNANTJOURNALIER, out SL_CODEMESSAGE);
            if (vlpCarte == null)
                return new List<clsResultatOperation1> { pvpErreur<clsResultatOperation1>(clsDonnee, LG_CODELANGUE, SL_CODEMESSAGE) };

            // double.Parse uses the current culture and throws on a non-numeric MONTANT before
            // anything is written.
            double MC_MONTANT = double.Parse(MONTANT);
            // The new balance is the stored CT_SOLDE plus the amount, e.g. 15000 + 500 = 15500. It
            // is written after the two movements and quoted in the SMS.
            double CT_SOLDE = Convert.ToDouble(vlpCarte["CT_SOLDE"]) + MC_MONTANT;
            DateTime MC_DATEPIECE = DateTime.Parse(DATEJOURNEE);
            // Point of sale and account come from the saver row, not from the operator. The phone
            // falls back to the saver's own when SM_TELEPHONE is empty, and ENVOISMS is always
            // "1". The piece number also serves as the slip number.
            clsResultatOperation1 clsResultatOperation1 = new clsResultatOperation1
            {
                AG_CODEAGENCE = AG_CODEAGENCE, PV_CODEPOINTVENTE = vlpCarte["PV_CODEPOINTVENTE"].ToString(), CO_CODECOMPTE = vlpCarte["CO_CODECOMPTE"].ToString(), OB_NOMOBJET = "",
                CL_IDCLIENT = vlpCarte["EJ_IDEPARGNANTJOURNALIER"].ToString(), CL_TELEPHONE = string.IsNullOrEmpty(SM_TELEPHONE) ? vlpCarte["EJ_TELEPHONE"].ToString() : SM_TELEPHONE,
                EJ_EMAIL = vlpCarte["EJ_EMAIL"].ToString(), MC_DATEPIECE = MC_DATEPIECE.ToString("dd/MM/yyyy"), NUMEROBORDEREAU = pvpNumeroPiece(clsDonnee, AG_CODEAGENCE), ENVOISMS = "1"
            };
            // The reference is "sticker1/sticker2" when ST_STICKERCODE1 is given (e.g. "A12/B34"),
            // and "" otherwise. The label names the card.
            object[] vlpPiece = { AG_CODEAGENCE, clsResultatOperation1.NUMEROBORDEREAU, MC_DATEPIECE.ToString("yyyy-MM-dd"), clsResultatOperation1.PV_CODEPOINTVENTE, TE_CODESMSTYPEOPERATION,
                "Versement tontine carte " + CT_CODECARTE, string.IsNullOrEmpty(ST_STICKERCODE1) ? "" : ST_STICKERCODE1 + "/" + ST_STICKERCODE2, MC_NOMTIERS, PI_CODEPIECE, MC_NUMPIECETIERS };
            pvpAjouterMouvement(clsDonnee, vlpPiece, 1, clsResultatOperation1.CO_CODECOMPTE, clsResultatOperation1.CL_IDCLIENT, vlpCarte["CT_IDCARTE"].ToString(), OP_CODEOPERATEUR, "C", MC_MONTANT);
            pvpAjouterMouvement(clsDonnee, vlpPiece, 2, "", "", "", OP_CODEOPERATEUR, "D", MC_MONTANT);
            // The card is updated by CT_IDCARTE alone, with the balance computed above.
            clsDonnee.pvgExecuterRequete("UPDATE TONTINECARTE SET CT_SOLDE = @CT_SOLDE WHERE CT_IDCARTE = @CT_IDCARTE",
                new object[] { "@CT_SOLDE", "@CT_IDCARTE" }, new object[] { CT_SOLDE, vlpCarte["CT_IDCARTE"] });

            string[] vlpMessagerie = pvpMessagerieAgence(clsDonnee, AG_CODEAGENCE);
            clsResultatOperation1.AG_EMAIL = vlpMessagerie[0];
            clsResultatOperation1.AG_EMAILMOTDEPASSE = vlpMessagerie[1];
            clsResultatOperation1.SL_LIBELLE2 = clsResultatOperation1.NUMEROBORDEREAU;
            // The VERSEMENT template receives the amount as typed, the card, the dd/MM/yyyy date,
            // the new balance in invariant culture (e.g. "15500" or "15500.5") and the slip
            // number.
            string[] vlpTexte = pvpTexteModeleSms(clsDonnee, LG_CODELANGUE, "VERSEMENT", MONTANT, CT_CODECARTE, clsResultatOperation1.MC_DATEPIECE, CT_SOLDE.ToString(CultureInfo.InvariantCulture), clsResultatOperation1.NUMEROBORDEREAU);
            clsResultatOperation1.SL_MESSAGECLIENT = vlpTexte[0];
            clsResultatOperation1.SL_MESSAGEOBJET = vlpTexte[1];
            // The lines are read after both inserts, so the receipt lists the two new lines in
            // sequence order.
            clsResultatOperation1.clsReeditions = pvpReedition(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, clsResultatOperation1.NUMEROBORDEREAU);
            pvpResultat(clsResultatOperation1, "WSB0010", "TRUE", pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "WSB0010", "01")[0].SL_MESSAGE);
            return new List<clsResultatOperation1> { clsResultatOperation1 };
        }
        #endregion

        #region Virements vers une carte
        /// <summary>
        /// For a TONTINE transfer the source is an agency account, so only CO_CODECOMPTE is filled
        /// in vppCompte and the three SIG columns stay null.
        /// </summary>
        public clsMiccomptewebResultat pvgVirementTontine(clsDonnee clsDonnee, string AG_CODEAGENCE, string VR_NUMEROTRANSACTION, string CO_CODECOMPTE, string VR_MONTANTTRANSACTION, string EJ_CODEEPARGNANTJOURNALIER,
            string CT_TYPECARTE, string CT_CODECARTE, string VR_DATERETRAIT, string VR_DATEECRITURE, string VR_NUMEROBORDEREAUSIG, string VR_NUMEROBORDEREAUTONTINE, string TYPEOPERATION)
        {
            return pvpVirement(clsDonnee, "TONTINE", AG_CODEAGENCE, VR_NUMEROTRANSACTION, new object[] { CO_CODECOMPTE, null, null, null }, VR_MONTANTTRANSACTION, EJ_CODEEPARGNANTJOURNALIER, CT_CODECARTE,
                CT_TYPECARTE, VR_DATERETRAIT, VR_DATEECRITURE, VR_NUMEROBORDEREAUSIG, VR_NUMEROBORDEREAUTONTINE, TYPEOPERATION);
        }

        /// <summary>
        /// For a DAV transfer the source is identified by VR_IDCOMPTESIG, VR_NUMCOMPTESIG and
        /// ID_CLIENTSIG, with CO_CODECOMPTE null. No balance check or piece is made for it at any
        /// step.
        /// </summary>
        public clsMiccomptewebResultat pvgVirementDAV(clsDonnee clsDonnee, string AG_CODEAGENCE, string VR_NUMEROTRANSACTION, string VR_IDCOMPTESIG, string VR_NUMCOMPTESIG, string ID_CLIENTSIG,
            string VR_MONTANTTRANSACTION, string EJ_CODEEPARGNANTJOURNALIER, string VR_DATECLOTURE, string CT_CODECARTE, string VR_DATERETRAIT, string VR_DATEECRITURE, string VR_NUMEROBORDEREAUSIG,
            string VR_NUMEROBORDEREAUTONTINE, string TYPEOPERATION)
        {
            return pvpVirement(clsDonnee, "DAV", AG_CODEAGENCE, VR_NUMEROTRANSACTION, new object[] { null, VR_IDCOMPTESIG, VR_NUMCOMPTESIG, ID_CLIENTSIG }, VR_MONTANTTRANSACTION, EJ_CODEEPARGNANTJOURNALIER, CT_CODECARTE,
                VR_DATECLOTURE, VR_DATERETRAIT, VR_DATEECRITURE, VR_NUMEROBORDEREAUSIG, VR_NUMEROBORDEREAUTONTINE, TYPEOPERATION);
        }

        //------------------------------------------------------------------------------
        //Etapes du virement : "0" creation (la carte doit etre celle de l'epargnant), "3" retrait du compte (solde controle
        //et piece de debit pour un compte de l'agence), "4" ecriture au SIG, "5" cloture apres le versement sur la carte
        //vppCompte = { CO_CODECOMPTE, VR_IDCOMPTESIG, VR_NUMCOMPTESIG, ID_CLIENTSIG }
        //------------------------------------------------------------------------------
        private clsMiccomptewebResultat pvpVirement(clsDonnee clsDonnee, string VR_TYPEVIREMENT, string AG_CODEAGENCE, string VR_NUMEROTRANSACTION, object[] vppCompte, string VR_MONTANTTRANSACTION,
            string EJ_CODEEPARGNANTJOURNALIER, string CT_CODECARTE, string VR_DATECLOTURE, string VR_DATERETRAIT, string VR_DATEECRITURE, string VR_NUMEROBORDEREAUSIG, string VR_NUMEROBORDEREAUTONTINE, string TYPEOPERATION)
        {
            // These five names are shared by the status lookup and the status update; the lookup
            // binds nulls for the last two.
            object[] vlpNomParametre = { "@VR_NUMEROTRANSACTION", "@AG_CODEAGENCE", "@VR_STATUT", "@VR_DATE", "@VR_NUMEROBORDEREAU" };
            // Creation checks that the card belongs to the saver and then stores the transfer; the
            // status column is not set by this insert.
            if (TYPEOPERATION == "0")
            {
                string SL_CODEMESSAGE;
                // Errors here use an empty language code because the transfer methods take none.
                if (pvpCarteEpargnant(clsDonnee, AG_CODEAGENCE, CT_CODECARTE, EJ_CODEEPARGNANTJOURNALIER, out SL_CODEMESSAGE) == null)
                    return pvpErreur<clsMiccomptewebResultat>(clsDonnee, "", SL_CODEMESSAGE);
                // The amount is stored as a double parsed with the current culture, and the saver
                // code is padded by pvpCodeEpargnant. VR_DATECREATION is the local clock.
                clsDonnee.pvgExecuterRequete(
                    "INSERT INTO VIREMENT (VR_NUMEROTRANSACTION, AG_CODEAGENCE, VR_TYPEVIREMENT, CO_CODECOMPTE, VR_IDCOMPTESIG, VR_NUMCOMPTESIG, ID_CLIENTSIG, VR_MONTANTTRANSACTION, EJ_CODEEPARGNANTJOURNALIER, " +
                    "CT_CODECARTE, VR_DATECREATION) VALUES (@VR_NUMEROTRANSACTION, @AG_CODEAGENCE, @VR_TYPEVIREMENT, @CO_CODECOMPTE, @VR_IDCOMPTESIG, @VR_NUMCOMPTESIG, @ID_CLIENTSIG, @VR_MONTANTTRANSACTION, " +
                    "@EJ_CODEEPARGNANTJOURNALIER, @CT_CODECARTE, @VR_DATECREATION)",
                    new object[] { "@VR_NUMEROTRANSACTION", "@AG_CODEAGENCE", "@VR_TYPEVIREMENT", "@CO_CODECOMPTE", "@VR_IDCOMPTESIG", "@VR_NUMCOMPTESIG", "@ID_CLIENTSIG", "@VR_MONTANTTRANSACTION",
                        "@EJ_CODEEPARGNANTJOURNALIER", "@CT_CODECARTE", "@VR_DATECREATION" },
                    new object[] { VR_NUMEROTRANSACTION, AG_CODEAGENCE, VR_TYPEVIREMENT, vppCompte[0], vppCompte[1], vppCompte[2], vppCompte[3], double.Parse(VR_MONTANTTRANSACTION),
                        pvpCodeEpargnant(EJ_CODEEPARGNANTJOURNALIER), CT_CODECARTE, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            }
            else
            {
                // Each step requires the one before it: "3" needs status "0", "4" needs "3", and
                // "5" needs "4". Any other TYPEOPERATION leaves the expected status null.
                string vlpStatutPrecedent = TYPEOPERATION == "3" ? "0" : TYPEOPERATION == "4" ? "3" : TYPEOPERATION == "5" ? "4" : null;
                // The transfer is looked up by transaction, agency and expected status, so a
                // repeated or skipped step finds no row.
                DataTable vlpVirement = clsDonnee.pvgExecuterRequeteDataSet("SELECT * FROM VIREMENT WHERE VR_NUMEROTRANSACTION = @VR_NUMEROTRANSACTION AND AG_CODEAGENCE = @AG_CODEAGENCE AND VR_STATUT = @VR_STATUT",
                    vlpNomParametre, new object[] { VR_NUMEROTRANSACTION, AG_CODEAGENCE, vlpStatutPrecedent, null, null }).Tables[0];
                // Returns WSB0024 when the transfer is missing or not at the expected status.
                if (vlpVirement.Rows.Count == 0)
                    return pvpErreur<clsMiccomptewebResultat>(clsDonnee, "", "WSB0024");
                DataRow vlpLigne = vlpVirement.Rows[0];
                // Besides the status, step "3" sets the withdrawal date, "4" the entry date and
                // SIG slip, and any other step the closing date and tontine slip.
                string vlpColonnes = TYPEOPERATION == "3" ? "VR_DATERETRAIT = @VR_DATE" : TYPEOPERATION == "4" ? "VR_DATEECRITURE = @VR_DATE, VR_NUMEROBORDEREAUSIG = @VR_NUMEROBORDEREAU"
                    : "VR_DATECLOTURE = @VR_DATE, VR_NUMEROBORDEREAUTONTINE = @VR_NUMEROBORDEREAU";
                // Values follow vlpNomParametre. The new status is TYPEOPERATION itself, the date
                // is the step's own date in ISO form, and the slip is the SIG one for "4" and the
                // tontine one otherwise.
                object[] vlpValeurParametre = { VR_NUMEROTRANSACTION, AG_CODEAGENCE, TYPEOPERATION, pvpDateIso(TYPEOPERATION == "3" ? VR_DATERETRAIT : TYPEOPERATION == "4" ? VR_DATEECRITURE : VR_DATECLOTURE),
                    TYPEOPERATION == "4" ? VR_NUMEROBORDEREAUSIG : VR_NUMEROBORDEREAUTONTINE };
                // Only the withdrawal of a TONTINE transfer moves money here, because its source
                // is an agency account.
                if (TYPEOPERATION == "3" && vlpLigne["VR_TYPEVIREMENT"].ToString() == "TONTINE")
                {
                    string CO_CODECOMPTE = vlpLigne["CO_CODECOMPTE"].ToString();
                    double VR_MONTANT = Convert.ToDouble(vlpLigne["VR_MONTANTTRANSACTION"]);
                    // The source account's balance from its movements must cover the amount; an
                    // equal balance is enough. For example, a balance of 3500 against an amount of
                    // 4000 returns WSB0022 and leaves the status unchanged.
                    if (pvpSoldeCompte(clsDonnee, CO_CODECOMPTE) < VR_MONTANT)
                        return pvpErreur<clsMiccomptewebResultat>(clsDonnee, "", "WSB0022");
                    // The piece is dated with the withdrawal date and has an empty point of sale,
                    // type "VIREMENT" and the transaction number as reference.
                    object[] vlpPiece = { AG_CODEAGENCE, pvpNumeroPiece(clsDonnee, AG_CODEAGENCE), vlpValeurParametre[3], "", "VIREMENT", "Virement vers la carte " + vlpLigne["CT_CODECARTE"], VR_NUMEROTRANSACTION, "", "", "" };
                    pvpAjouterMouvement(clsDonnee, vlpPiece, 1, CO_CODECOMPTE, "", "", "", "D", VR_MONTANT);
                    pvpAjouterMouvement(clsDonnee, vlpPiece, 2, "", "", "", "", "C", VR_MONTANT);
                }
                // The status update runs for every step after "0"; for a TONTINE withdrawal it
                // comes after the piece.
                clsDonnee.pvgExecuterRequete("UPDATE VIREMENT SET VR_STATUT = @VR_STATUT, " + vlpColonnes + " WHERE VR_NUMEROTRANSACTION = @VR_NUMEROTRANSACTION AND AG_CODEAGENCE = @AG_CODEAGENCE", vlpNomParametre, vlpValeurParametre);
            }
            // The success result carries the transaction number back in SL_NUMEROTRANSACTION.
            clsMiccomptewebResultat clsMiccomptewebResultat = pvpMessage<clsMiccomptewebResultat>(clsDonnee, "", "WSB0010", "TRUE");
            clsMiccomptewebResultat.SL_NUMEROTRANSACTION = VR_NUMEROTRANSACTION;
            return clsMiccomptewebResultat;
        }
        #endregion

        #region Epargnants, clients et operateurs
        //------------------------------------------------------------------------------
        //Epargnant : OE_PARAM = { AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER }
        //------------------------------------------------------------------------------
        public DataSet pvgChargerDansDataSetEPARGNANTJOURNALIER(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            // The OE_PARAM values bind by position: agency, then saver code.
            return clsDonnee.pvgExecuterRequeteDataSet("SELECT * FROM EPARGNANTJOURNALIER WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND EJ_CODEEPARGNANTJOURNALIER = @EJ_CODEEPARGNANTJOURNALIER",
                new object[] { "@AG_CODEAGENCE", "@EJ_CODEEPARGNANTJOURNALIER" }, clsObjetEnvoi.OE_PARAM);
        }

        //------------------------------------------------------------------------------
        //Epargnant : OE_PARAM = { AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER }
        //------------------------------------------------------------------------------
        public DataSet pvgChargerDansDataSetEPARGNANTJOURNALIERSelonId(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            // The OE_PARAM values bind by position: agency, then saver id.
            return clsDonnee.pvgExecuterRequeteDataSet("SELECT * FROM EPARGNANTJOURNALIER WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND EJ_IDEPARGNANTJOURNALIER = @EJ_IDEPARGNANTJOURNALIER",
                new object[] { "@AG_CODEAGENCE", "@EJ_IDEPARGNANTJOURNALIER" }, clsObjetEnvoi.OE_PARAM);
        }

        //------------------------------------------------------------------------------
        //Client : OE_PARAM = { AG_CODEAGENCE, CL_CODECLIENT }
        //------------------------------------------------------------------------------
        public DataSet pvgChargerDansDataSetMICCLIENT(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            // The OE_PARAM values bind by position: agency, then client code.
            return clsDonnee.pvgExecuterRequeteDataSet("SELECT * FROM MICCLIENT WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND CL_CODECLIENT = @CL_CODECLIENT",
                new object[] { "@AG_CODEAGENCE", "@CL_CODECLIENT" }, clsObjetEnvoi.OE_PARAM);
        }

        //------------------------------------------------------------------------------
        //Operateur gestionnaire du point de vente : OE_PARAM = { PV_CODEPOINTVENTE }
        //------------------------------------------------------------------------------
        public DataSet pvgChargerDansDataSetOperateurGestionnaire(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            // Only a point of sale with a non-empty manager operator returns a row.
            return clsDonnee.pvgExecuterRequeteDataSet("SELECT OP_CODEOPERATEUR FROM POINTVENTE WHERE PV_CODEPOINTVENTE = @PV_CODEPOINTVENTE AND IFNULL(OP_CODEOPERATEUR, '') <> ''",
                new object[] { "@PV_CODEPOINTVENTE" }, clsObjetEnvoi.OE_PARAM);
        }

        //------------------------------------------------------------------------------
        //Operateurs de l'agence, du point de vente et dont le nom contient OP_NOMPRENOM s'ils sont donnes :
        //OE_PARAM = { AG_CODEAGENCE, PV_CODEPOINTVENTE, OP_NOMPRENOM }
        //------------------------------------------------------------------------------
        public DataSet pvgChargerListOperateur(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            // A null or empty PV_CODEPOINTVENTE drops that filter. A null OP_NOMPRENOM makes the
            // pattern '%%', which matches every operator with a non-null name. Results are ordered
            // by name.
            return clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT AG_CODEAGENCE, OP_CODEOPERATEUR, OP_NOMPRENOM, IFNULL(PV_CODEPOINTVENTE, '') AS PV_CODEPOINTVENTE FROM OPERATEUR WHERE AG_CODEAGENCE = @AG_CODEAGENCE " +
                "AND (IFNULL(@PV_CODEPOINTVENTE, '') = '' OR PV_CODEPOINTVENTE = @PV_CODEPOINTVENTE) AND OP_NOMPRENOM LIKE '%' || IFNULL(@OP_NOMPRENOM, '') || '%' ORDER BY OP_NOMPRENOM",
                new object[] { "@AG_CODEAGENCE", "@PV_CODEPOINTVENTE", "@OP_NOMPRENOM" }, clsObjetEnvoi.OE_PARAM);
        }
        #endregion

        #region Souscriptions
        public List<clsResultat> pvgSouscriptionVirementDAV(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string EJ_IDEPARGNANTJOURNALIER, string ID_CLIENTSIG, string AG_CODEAGENCESIG,
            string SO_CODESOUSCRIPTION, string DATEJOURNEE, string TYPEOPERATION)
        {
            // A DAV subscription adds the SIG client and SIG agency columns.
            return pvpSouscrire(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, SO_CODESOUSCRIPTION, DATEJOURNEE, "DAV",
                new object[] { "@ID_CLIENTSIG", "@AG_CODEAGENCESIG" }, new object[] { ID_CLIENTSIG, AG_CODEAGENCESIG });
        }

        public List<clsResultat> pvgSouscriptionVirementTontine(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string EJ_IDEPARGNANTJOURNALIER, string CL_IDCLIENT, string SO_CODESOUSCRIPTION,
            string DATEJOURNEE, string TYPEOPERATION)
        {
            // A TONTINE subscription adds the CL_IDCLIENT column.
            return pvpSouscrire(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, SO_CODESOUSCRIPTION, DATEJOURNEE, "TONTINE", new object[] { "@CL_IDCLIENT" }, new object[] { CL_IDCLIENT });
        }

        //------------------------------------------------------------------------------
        //Souscription de l'epargnant (code donne, ou suivant de l'agence sur 8 chiffres) avec ses colonnes propres a son type;
        //l'epargnant est rendu dans SL_NOM, SL_PRENOMS
        //------------------------------------------------------------------------------
        private List<clsResultat> pvpSouscrire(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string EJ_IDEPARGNANTJOURNALIER, string SO_CODESOUSCRIPTION, string DATEJOURNEE,
            string SO_TYPESOUSCRIPTION, object[] vppNomColonne, object[] vppValeur)
        {
            // The saver must exist in the agency, otherwise WSB0018 is returned; its row supplies
            // CO_CODECOMPTE and the returned names.
            DataTable vlpEpargnant = pvgChargerDansDataSetEPARGNANTJOURNALIERSelonId(clsDonnee, new clsObjetEnvoi { OE_PARAM = new string[] { AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER } }).Tables[0];
            if (vlpEpargnant.Rows.Count == 0)
                return new List<clsResultat> { pvpErreur<clsResultat>(clsDonnee, LG_CODELANGUE, "WSB0018") };
            // Without a given code, the next one is built from the numeric part after the agency
            // prefix. For agency "01" with highest code "0100000007", SUBSTR gives "00000007", 7 +
            // 1 = 8, and the new code is "0100000008".
            if (string.IsNullOrEmpty(SO_CODESOUSCRIPTION))
                SO_CODESOUSCRIPTION = AG_CODEAGENCE + pvpCodeSuivant(clsDonnee, "SOUSCRIPTION", "SUBSTR(SO_CODESOUSCRIPTION, LENGTH(AG_CODEAGENCE) + 1)", AG_CODEAGENCE).ToString("00000000");
            List<object> vlpNoms = new List<object> { "@SO_CODESOUSCRIPTION", "@AG_CODEAGENCE", "@EJ_IDEPARGNANTJOURNALIER", "@SO_TYPESOUSCRIPTION", "@CO_CODECOMPTE", "@SO_DATESOUSCRIPTION" };
            List<object> vlpValeurs = new List<object> { SO_CODESOUSCRIPTION, AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, SO_TYPESOUSCRIPTION, vlpEpargnant.Rows[0]["CO_CODECOMPTE"], pvpDateIso(DATEJOURNEE) };
            // The extra columns are appended after the six common ones, with names and values in
            // the same order.
            vlpNoms.AddRange(vppNomColonne);
            vlpValeurs.AddRange(vppValeur);
            // Column names are the parameter names without "@", so every extra name must be "@"
            // followed by its exact column name. INSERT OR REPLACE replaces a row that conflicts
            // on a unique key, such as an existing code.
            clsDonnee.pvgExecuterRequete("INSERT OR REPLACE INTO SOUSCRIPTION (" + string.Join(", ", vlpNoms).Replace("@", "") + ") VALUES (" + string.Join(", ", vlpNoms) + ")", vlpNoms.ToArray(), vlpValeurs.ToArray());

            clsResultat clsResultat = pvpMessage<clsResultat>(clsDonnee, LG_CODELANGUE, "WSB0010", "TRUE");
            clsResultat.SL_NOM = vlpEpargnant.Rows[0]["EJ_NOMEPARGNANTJOURNALIER"].ToString();
            clsResultat.SL_PRENOMS = vlpEpargnant.Rows[0]["EJ_PRENOMEPARGNANTJOURNALIER"].ToString();
            return new List<clsResultat> { clsResultat };
        }

        //------------------------------------------------------------------------------
        //Numeros mobiles souscrits (banque mobile) par le client pour ses comptes et cartes, filtres par compte, carte (celle
        //de l'epargnant qui la detient, rendue sur chaque ligne) et telephone quand ils sont donnes (le type d'operation dit lesquels le sont)
        //------------------------------------------------------------------------------
        public List<clsNumeroMobileMappe> pvgCompteMobileMappe(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string CO_CODECOMPTE, string CL_IDCLIENT, string CT_CODECARTE, string SO_TELEPHONE, string TYPEOPERATION)
        {
            // CL_IDCLIENT is matched against EJ_IDEPARGNANTJOURNALIER. The returned card column is
            // the requested card when one is given, otherwise the stored one. The account, card
            // and phone filters are each skipped when null or empty. The card filter keeps
            // subscriptions whose saver holds that card in the same agency.
            return pvpListe<clsNumeroMobileMappe>(clsDonnee, LG_CODELANGUE,
                "SELECT SO_CODESOUSCRIPTION, AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, CO_CODECOMPTE, IFNULL(NULLIF(@CT_CODECARTE, ''), CT_CODECARTE) AS CT_CODECARTE, SO_TELEPHONE, SO_STATUT FROM SOUSCRIPTION S " +
                "WHERE SO_TYPESOUSCRIPTION = 'MOBILE' AND AG_CODEAGENCE = @AG_CODEAGENCE AND EJ_IDEPARGNANTJOURNALIER = @CL_IDCLIENT AND (IFNULL(@CO_CODECOMPTE, '') = '' OR CO_CODECOMPTE = @CO_CODECOMPTE) " +
                "AND (IFNULL(@CT_CODECARTE, '') = '' OR EXISTS (SELECT 1 FROM TONTINECARTE C WHERE C.AG_CODEAGENCE = S.AG_CODEAGENCE AND C.CT_CODECARTE = @CT_CODECARTE AND C.EJ_IDEPARGNANTJOURNALIER = S.EJ_IDEPARGNANTJOURNALIER)) " +
                "AND (IFNULL(@SO_TELEPHONE, '') = '' OR SO_TELEPHONE = @SO_TELEPHONE) ORDER BY SO_CODESOUSCRIPTION",
                new object[] { "@AG_CODEAGENCE", "@CL_IDCLIENT", "@CO_CODECOMPTE", "@CT_CODECARTE", "@SO_TELEPHONE" }, new object[] { AG_CODEAGENCE, CL_IDCLIENT, CO_CODECOMPTE, CT_CODECARTE, SO_TELEPHONE });
        }
        #endregion

        #region Commissions et frais
        //------------------------------------------------------------------------------
        //Commission CinetPay (taux et minimum de PARAMETRE) : sur MONTANT (hors commission), TYPEOPERATION "02" rend le
        //montant net de la commission, "01" le montant commission comprise; sur MONTANTMF (commission comprise), le montant net
        //------------------------------------------------------------------------------
        public List<clsCommissioncinetpay> pvgCommissioncinetpay(clsDonnee clsDonnee, string MONTANT, string MONTANTMF, string CODESERVICE, string TYPEOPERATION, string LG_CODELANGUE)
        {
            // The rate parameter is a percentage in invariant format, so "2" gives 0.02. A missing
            // parameter comes back as "" and double.Parse then throws.
            double vlpTaux = double.Parse(pvpParametre(clsDonnee, "TAUXCOMMISSIONCINETPAY"), CultureInfo.InvariantCulture) / 100;
            double vlpMinimum = double.Parse(pvpParametre(clsDonnee, "COMMISSIONMINCINETPAY"), CultureInfo.InvariantCulture);
            // MONTANT and MONTANTMF are parsed with the current culture; both must be numeric even
            // though only one is used.
            double vlpMontant = double.Parse(MONTANT), vlpMontantMF = double.Parse(MONTANTMF), vlpCommission, SL_MONTANT;
            // A positive MONTANTMF takes precedence, and TYPEOPERATION is ignored in that branch.
            if (vlpMontantMF > 0)
            {
                // Here the commission is included in MONTANTMF: 10200 at 2% gives 10200 − 10000 =
                // 200 and a net of 10000. The commission never falls below the minimum, and
                // Math.Round rounds halves to even.
                vlpCommission = Math.Max(Math.Round(vlpMontantMF - vlpMontantMF / (1 + vlpTaux)), vlpMinimum);
                SL_MONTANT = vlpMontantMF - vlpCommission;
            }
            else
            {
                // Here the commission is charged on top: 10000 at 2% with a minimum of 100 gives
                // 200. "01" returns 10200, and any other value returns 9800.
                vlpCommission = Math.Max(Math.Round(vlpMontant * vlpTaux), vlpMinimum);
                SL_MONTANT = TYPEOPERATION == "01" ? vlpMontant + vlpCommission : vlpMontant - vlpCommission;
            }
            // A non-positive result returns WSB0025; e.g. 50 under "02" with a minimum of 100
            // gives −50.
            if (SL_MONTANT <= 0)
                return new List<clsCommissioncinetpay> { pvpErreur<clsCommissioncinetpay>(clsDonnee, LG_CODELANGUE, "WSB0025") };
            clsCommissioncinetpay clsCommissioncinetpay = pvpMessage<clsCommissioncinetpay>(clsDonnee, LG_CODELANGUE, "WSB0010", "TRUE");
            // Amounts are returned as invariant strings, e.g. "9800".
            clsCommissioncinetpay.SL_MONTANT = SL_MONTANT.ToString(CultureInfo.InvariantCulture);
            clsCommissioncinetpay.SL_COMMISSION = vlpCommission.ToString(CultureInfo.InvariantCulture);
            return new List<clsCommissioncinetpay> { clsCommissioncinetpay };
        }

        //------------------------------------------------------------------------------
        //Frais du type de carte (ou de carnet)
        //------------------------------------------------------------------------------
        public List<clsCommissioncinetpay> pvgFraisTontine(clsDonnee clsDonnee, string TC_CODECARTETYPECARNET, string TYPEOPERATION, string LG_CODELANGUE)
        {
            // CAST AS INTEGER truncates the fee, so 1500.75 gives 1500.
            return pvpListe<clsCommissioncinetpay>(clsDonnee, LG_CODELANGUE,
                "SELECT CAST(TC_MONTANTFRAIS AS INTEGER) AS SL_MONTANT FROM TONTINECARTETYPECARNET WHERE TC_CODECARTETYPECARNET = @TC_CODECARTETYPECARNET",
                new object[] { "@TC_CODECARTETYPECARNET" }, new object[] { TC_CODECARTETYPECARNET });
        }

        private string pvpParametre(clsDonnee clsDonnee, string PP_CODEPARAMETRE)
        {
            // Convert.ToString yields "" when the parameter does not exist.
            return Convert.ToString(clsDonnee.pvgExecuterRequeteScalaire("SELECT PP_VALEUR FROM PARAMETRE WHERE PP_CODEPARAMETRE = @PP_CODEPARAMETRE",
                new object[] { "@PP_CODEPARAMETRE" }, new object[] { PP_CODEPARAMETRE }));
        }
        #endregion
    }
}
