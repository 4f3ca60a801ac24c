/*
 * Exercises the calls that move money or subscribe savers: versements to a card, transfers from an
 * account or a DAV to a card through their numbered steps, operator lists, tokens, DAV, tontine
 * and mobile banking subscriptions, and the commission and fee computations. pvpCarte lays down
 * what most tests need under an agency code of their own: an open working day, two savers with
 * accounts, and a card held by the first saver only. Work is done through clsTontinewebWSBLL and
 * checked with pvgLire. Calls through TontinewebClasse show which refusal comes first: input or
 * session before licence. Each test uses its own agency code, so rows written by one are not read
 * by another.
 */
using System.Collections.Generic;
using TontineMobile.BOJ;
using TontineMobile.WCF;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using Xunit;

namespace TontineMobile.Tests
{
    /// <summary>
    /// Versements, virements vers une carte, souscriptions, operateurs, commissions et frais, numeros mobiles souscrits
    /// </summary>
    public class VersementsTests : clsBaseTest
    {
        //Agence ouverte le 10/12/2026, epargnant de code 00000001 (compte 251 + identifiant) et sa carte 00000001
        private static void pvpCarte(string AG_CODEAGENCE)
        {
            // Working day opened with status O for the one date all versements use; a later date
            // is refused as not open.
            pvgExecuter("INSERT INTO JOURNEETRAVAIL (AG_CODEAGENCE, JT_DATEJOURNEETRAVAIL, JT_STATUT) VALUES (@P0, '2026-12-10', 'O')", AG_CODEAGENCE);
            // Two savers: code 00000001 with phone and account 251 + agency + code, and 00000002
            // with no card; @P0 is the agency code, joined with ||.
            pvgExecuter("INSERT INTO EPARGNANTJOURNALIER (EJ_IDEPARGNANTJOURNALIER, AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER, EJ_NOMEPARGNANTJOURNALIER, EJ_TELEPHONE, CO_CODECOMPTE) VALUES " +
                "(@P0 || '00000001', @P0, '00000001', 'KOFFI', '0707000001', '251' || @P0 || '00000001'), (@P0 || '00000002', @P0, '00000002', 'YAO', '0707000002', '251' || @P0 || '00000002')", AG_CODEAGENCE);
            // Only the first saver gets card 00000001, so a versement to it under saver 00000002
            // is refused.
            pvgExecuter("INSERT INTO TONTINECARTE (CT_IDCARTE, AG_CODEAGENCE, CT_CODECARTE, EJ_IDEPARGNANTJOURNALIER, CT_DATECREATION) VALUES (@P0 || '00000001', @P0, '00000001', @P0 || '00000001', '2026-12-10')", AG_CODEAGENCE);
        }

        private static clsResultatOperation1 pvpVerser(string AG_CODEAGENCE, string EJ_CODEEPARGNANTJOURNALIER, string MONTANT)
        {
            // Versement of MONTANT to card 00000001 for the given saver code, by operator OP1,
            // operation type 15, on the open day; returns the first result line.
            return new clsTontinewebWSBLL().pvgVersementTontine(new clsDonnee(), "FR", AG_CODEAGENCE, "15", EJ_CODEEPARGNANTJOURNALIER, "00000001", "", "", "", "", "KOFFI", "", "", MONTANT, "", "10/12/2026", "OP1", "", "01")[0];
        }

        [Fact]
        public void pvgVersementTontine_apres_la_licence_credite_la_carte_et_rend_la_piece_et_le_recu()
        {
            pvpCarte("A40");
            // First versement of 500 with saver code 1, which reaches the same saver as 00000001.
            pvpVerser("A40", "1", "500");
            // Second versement of 1500: receipt number 2, balance 500 + 1500 = 2000.
            clsResultatOperation1 vlpVersement = pvpVerser("A40", "00000001", "1500");
            Assert.Equal("TRUE", vlpVersement.SL_RESULTAT);
            Assert.Equal("2", vlpVersement.NUMEROBORDEREAU);
            // The saver's phone, for the SMS.
            Assert.Equal("0707000001", vlpVersement.CL_TELEPHONE);
            // Client message with amount, card, day, new balance and piece number.
            Assert.Equal("Versement de 1500 sur votre carte 00000001 le 10/12/2026. Nouveau solde : 2000. Pièce n° 2.", vlpVersement.SL_MESSAGECLIENT);
            // Stored card balance, cast to integer for comparison.
            Assert.Equal("2000", pvgLire("SELECT CAST(CT_SOLDE AS INTEGER) FROM TONTINECARTE WHERE CT_IDCARTE = 'A4000000001'").Rows[0][0].ToString());
            // Receipt lines: a credit on the saver's account and a debit with no account code.
            Assert.Equal(new[] { "251A4000000001|C", "|D" }, vlpVersement.clsReeditions.ConvertAll(r => r.CO_CODECOMPTE + "|" + r.MC_SENS));
            //La carte d'un autre epargnant
            Assert.Equal("WSB0023", pvpVerser("A40", "2", "100").SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgVersementTontine_refuse_un_montant_non_numerique_une_journee_fermee_puis_la_licence_et_de_meme_en_differe()
        {
            pvpCarte("A41");
            // Collector session, profile 04, for operator OP1.
            string SL_CLESESSION = pvgOuvrirSession("collecteur41", "04", "A41", "OP1", "");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // Amount 5OO written with letters O: MSB0060, before the licence check.
            Assert.Equal("MSB0060", TontinewebClasse.pvgVersementTontine("10/12/2026", "A41", "15", "1", "00000001", "", "", "", "KOFFI", "", "", "5OO", "", "OP1", "collecteur41", "mdp", SL_CLESESSION, VERSIONAPK, "", "01", "03", "FR", "AA").SL_CODEMESSAGE);
            // Day after the open one: GNE0076.
            Assert.Equal("GNE0076", TontinewebClasse.pvgVersementTontine("11/12/2026", "A41", "15", "1", "00000001", "", "", "", "KOFFI", "", "", "500", "", "OP1", "collecteur41", "mdp", SL_CLESESSION, VERSIONAPK, "", "01", "03", "FR", "AA").SL_CODEMESSAGE);
            // One deferred item with valid data and session.
            clsParametreVersementdiffere vlpElement = new clsParametreVersementdiffere { DATEJOURNEE = "10/12/2026", AG_CODEAGENCE = "A41", TE_CODESMSTYPEOPERATION = "15", EJ_CODEEPARGNANTJOURNALIER = "1",
                CT_CODECARTE = "00000001", MC_NOMTIERS = "KOFFI", MONTANT = "500", OP_CODEOPERATEUR = "OP1", SL_LOGIN = "collecteur41", SL_MOTDEPASSE = "mdp", SL_CLESESSION = SL_CLESESSION,
                SL_VERSIONAPK = VERSIONAPK, TYPEOPERATION = "01", TYPEOPERATEUR = "03", LG_CODELANGUE = "FR", OS_MACADRESSE = "AA" };
            // The same item twice: the batch stops at the licence, WSB0004.
            Assert.Equal("WSB0004", TontinewebClasse.pvgVersementTontineDiffere(new List<clsParametreVersementdiffere> { vlpElement, vlpElement }).SL_CODEMESSAGE);
            // None of the refused calls booked a movement in A41.
            Assert.Equal(0, pvgLire("SELECT * FROM MOUVEMENTCOMPTABLE WHERE AG_CODEAGENCE = 'A41'").Rows.Count);
        }

        [Fact]
        public void pvgVirementTontine_apres_la_licence_retire_du_compte_verse_sur_la_carte_et_clot_le_virement()
        {
            pvpCarte("A42");
            // Funds account CPT42 with 3000.
            pvgExecuter("INSERT INTO MOUVEMENTCOMPTABLE (AG_CODEAGENCE, MC_NUMPIECE, MC_NUMSEQUENCE, MC_DATEPIECE, CO_CODECOMPTE, MC_SENS, MC_MONTANT, MC_DATESAISIE) VALUES ('A42', '100', 1, '2026-12-01', 'CPT42', 'C', 3000, '2026-12-01')");
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            clsDonnee clsDonnee = new clsDonnee();
            // Saver 2 does not hold card 00000001: WSB0023.
            Assert.Equal("WSB0023", clsTontinewebWSBLL.pvgVirementTontine(clsDonnee, "A42", "VT0", "CPT42", "2000", "2", "", "00000001", "", "", "", "", "0").SL_CODEMESSAGE);
            // Step 0 opens transfer VT1 for 2000.
            Assert.Equal("TRUE", clsTontinewebWSBLL.pvgVirementTontine(clsDonnee, "A42", "VT1", "CPT42", "2000", "1", "", "00000001", "", "", "", "", "0").SL_RESULTAT);
            // Step 4 asked before step 3: WSB0024.
            Assert.Equal("WSB0024", clsTontinewebWSBLL.pvgVirementTontine(clsDonnee, "A42", "VT1", "CPT42", "2000", "1", "", "00000001", "", "", "VT1", "", "4").SL_CODEMESSAGE);
            // Step 3 withdraws the 2000 from CPT42, leaving 1000.
            Assert.Equal("TRUE", clsTontinewebWSBLL.pvgVirementTontine(clsDonnee, "A42", "VT1", "CPT42", "2000", "1", "", "00000001", "10/12/2026", "", "", "", "3").SL_RESULTAT);
            // Step 4 on the same transfer now succeeds.
            Assert.Equal("TRUE", clsTontinewebWSBLL.pvgVirementTontine(clsDonnee, "A42", "VT1", "CPT42", "2000", "1", "", "00000001", "10/12/2026", "10/12/2026", "VT1", "", "4").SL_RESULTAT);
            // Versement type 16 of 2000 to the card, operation 03; its receipt number closes the
            // transfer.
            string NUMEROBORDEREAU = clsTontinewebWSBLL.pvgVersementTontine(clsDonnee, "FR", "A42", "16", "00000001", "00000001", "1", "", "", "", "lm", "", "", "2000", "", "10/12/2026", "", "", "03")[0].NUMEROBORDEREAU;
            // Step 5 carries that receipt number.
            Assert.Equal("TRUE", clsTontinewebWSBLL.pvgVirementTontine(clsDonnee, "A42", "VT1", "CPT42", "2000", "1", "10/12/2026", "00000001", "10/12/2026", "10/12/2026", "VT1", NUMEROBORDEREAU, "5").SL_RESULTAT);
            // Transfer at status 5 with that receipt, and card balance 2000 from the one
            // versement.
            Assert.Equal("5|" + NUMEROBORDEREAU + "|2000", pvgLire("SELECT V.VR_STATUT || '|' || V.VR_NUMEROBORDEREAUTONTINE || '|' || CAST(C.CT_SOLDE AS INTEGER) FROM VIREMENT V INNER JOIN TONTINECARTE C ON C.CT_IDCARTE = 'A4200000001' WHERE V.VR_NUMEROTRANSACTION = 'VT1'").Rows[0][0]);
            //Le compte n'a plus que 1000 : un second virement de 2000 n'est pas retire
            clsTontinewebWSBLL.pvgVirementTontine(clsDonnee, "A42", "VT2", "CPT42", "2000", "1", "", "00000001", "", "", "", "", "0");
            // The shortage is reported at step 3, as WSB0022.
            Assert.Equal("WSB0022", clsTontinewebWSBLL.pvgVirementTontine(clsDonnee, "A42", "VT2", "CPT42", "2000", "1", "", "00000001", "10/12/2026", "", "", "", "3").SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgVirementDAV_apres_la_licence_suit_les_etapes_sans_compte_de_l_agence()
        {
            pvpCarte("A43");
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            clsDonnee clsDonnee = new clsDonnee();
            // Steps 0, 3, 4 and 5 in order, each expected TRUE, with SIG code SIG1 and receipt 9.
            foreach (string TYPEOPERATION in new[] { "0", "3", "4", "5" })
                Assert.Equal("TRUE", clsTontinewebWSBLL.pvgVirementDAV(clsDonnee, "A43", "VD1", "IDC", "NUMC", "SIG1", "700", "1", "10/12/2026", "00000001", "10/12/2026", "10/12/2026", "VD1", "9", TYPEOPERATION).SL_RESULTAT);
            // Stored as type DAV with the SIG code, ended at status 5.
            Assert.Equal("DAV|SIG1|5", pvgLire("SELECT VR_TYPEVIREMENT || '|' || ID_CLIENTSIG || '|' || VR_STATUT FROM VIREMENT WHERE VR_NUMEROTRANSACTION = 'VD1'").Rows[0][0]);
            // The DAV transfer books no accounting movement in A43.
            Assert.Equal(0, pvgLire("SELECT * FROM MOUVEMENTCOMPTABLE WHERE AG_CODEAGENCE = 'A43'").Rows.Count);
        }

        [Fact]
        public void pvgChargerListOperateur_apres_la_licence_filtre_par_point_de_vente_et_nom()
        {
            // Three operators: two in PV1, and two sharing a name fragment, one in PV1 and one in
            // PV2.
            pvgExecuter("INSERT INTO OPERATEUR (OP_CODEOPERATEUR, AG_CODEAGENCE, PV_CODEPOINTVENTE, OP_NOMPRENOM) VALUES ('OL1', 'A44', 'PV1', 'KOUAME Jean'), ('OL2', 'A44', 'PV1', 'TRAORE Ali'), ('OL3', 'A44', 'PV2', 'KOUAME Paul')");
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            // OE_PARAM holds agency, point of sale and name fragment; PV1 with the fragment
            // matches only OL1.
            Assert.Equal("OL1", clsTontinewebWSBLL.pvgChargerListOperateur(new clsDonnee(), new clsObjetEnvoi { OE_PARAM = new[] { "A44", "PV1", "KOUAME" } }).Tables[0].Rows[0]["OP_CODEOPERATEUR"]);
            // An empty point of sale drops that filter: both operators with the fragment.
            Assert.Equal(2, clsTontinewebWSBLL.pvgChargerListOperateur(new clsDonnee(), new clsObjetEnvoi { OE_PARAM = new[] { "A44", "", "KOUAME" } }).Tables[0].Rows.Count);
            // Service entry: WSB0004.
            Assert.Equal("WSB0004", new TontinewebClasse().pvgChargerListOperateur("10/12/2026", "A44", "PV1", "", "agent", "mdp", "cle", VERSIONAPK, "01", "FR", "AA", "O")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgSouscriptionVirementDAV_apres_la_licence_et_le_jeton_souscrit_l_epargnant()
        {
            pvpCarte("A45");
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            clsDonnee clsDonnee = new clsDonnee();
            // Step 0 issues a token for saver A4500000001 with operation 03.
            string TK_TOKEN = clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, "A45", "", "03", "A4500000001", "0").TK_TOKEN;
            // Step 2 with that token is accepted.
            Assert.Equal("TRUE", clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, "A45", TK_TOKEN, "03", "A4500000001", "2").SL_RESULTAT);
            // The subscription returns the saver's name.
            clsResultat clsResultat = clsTontinewebWSBLL.pvgSouscriptionVirementDAV(clsDonnee, "FR", "A45", "A4500000001", "SIG45", "AGS", "", "10/12/2026", "01")[0];
            Assert.Equal("KOFFI", clsResultat.SL_NOM);
            // Stored as DAV with the SIG code and the saver's account 251 + id.
            Assert.Equal("DAV|SIG45|251A4500000001", pvgLire("SELECT SO_TYPESOUSCRIPTION || '|' || ID_CLIENTSIG || '|' || CO_CODECOMPTE FROM SOUSCRIPTION WHERE SO_CODESOUSCRIPTION = 'A4500000001'").Rows[0][0]);
            // Unknown saver: WSB0018.
            Assert.Equal("WSB0018", clsTontinewebWSBLL.pvgSouscriptionVirementDAV(clsDonnee, "FR", "A45", "A4599999999", "SIG45", "AGS", "", "10/12/2026", "01")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgSouscriptionVirementTontine_apres_la_licence_souscrit_vers_le_compte_du_client()
        {
            pvpCarte("A46");
            // Saver 2, who has no card, subscribed as SO46 for client CLI46.
            clsResultat clsResultat = new clsTontinewebWSBLL().pvgSouscriptionVirementTontine(new clsDonnee(), "FR", "A46", "A4600000002", "CLI46", "SO46", "10/12/2026", "02")[0];
            Assert.Equal("TRUE", clsResultat.SL_RESULTAT);
            // Stored as TONTINE with the client and the date.
            Assert.Equal("TONTINE|CLI46|2026-12-10", pvgLire("SELECT SO_TYPESOUSCRIPTION || '|' || CL_IDCLIENT || '|' || SO_DATESOUSCRIPTION FROM SOUSCRIPTION WHERE SO_CODESOUSCRIPTION = 'SO46'").Rows[0][0]);
            // Service entry stops at the licence: WSB0004.
            Assert.Equal("WSB0004", new TontinewebClasse().pvgSouscriptionVirementTontine("FR", "A46", "A4600000002", "CLI46", "", "SO47", "10/12/2026", "02", "123456", "agent", "mdp", "cle", VERSIONAPK, "AA").SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgCommissioncinetpay_calcule_la_commission_avec_les_taux_de_la_base()
        {
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // Type 02 takes the commission out: 10000 gives 9850 net and 150 commission, a rate of
            // 1.5%.
            clsCommissioncinetpay vlpNet = TontinewebClasse.pvgCommissioncinetpay("10000", "0", "", "02", "FR");
            Assert.Equal("9850|150", vlpNet.SL_MONTANT + "|" + vlpNet.SL_COMMISSION);
            // Type 01 adds it: 10000 + 150 = 10150.
            Assert.Equal("10150", TontinewebClasse.pvgCommissioncinetpay("10000", "0", "", "01", "FR").SL_MONTANT);
            //Commission minimale, montant commission comprise, montant trop petit, deux montants
            Assert.Equal("1900", TontinewebClasse.pvgCommissioncinetpay("0", "2000", "", "02", "FR").SL_MONTANT);
            // 80 is too small: WSB0025.
            Assert.Equal("WSB0025", TontinewebClasse.pvgCommissioncinetpay("80", "0", "", "02", "FR").SL_CODEMESSAGE);
            // Two amounts both above zero are refused with this message.
            Assert.Equal("Les deux montants ne doivent pas être supérieur à zéro !!!", TontinewebClasse.pvgCommissioncinetpay("100", "100", "", "02", "FR").SL_MESSAGE);
        }

        [Fact]
        public void pvgFraisTontine_rend_les_frais_du_type_de_carnet()
        {
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // Booklet type 02: fees of 500.
            Assert.Equal("500", TontinewebClasse.pvgFraisTontine("02", "01", "FR").SL_MONTANT);
            // Unknown type 99: WSB0001.
            Assert.Equal("WSB0001", TontinewebClasse.pvgFraisTontine("99", "01", "FR").SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgCompteMobileMappe_apres_la_licence_rend_les_numeros_souscrits_de_l_epargnant_qui_detient_la_carte()
        {
            //Carte 00000002 de YAO creee comme par le service, numeros souscrits a la banque mobile par KOFFI et par YAO
            pvpCarte("A47");
            clsDonnee clsDonnee = new clsDonnee();
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            // Card 00000002 for saver A4700000002 made through the BLL.
            clsTontinewebWSBLL.pvgCreationCarteTontine(clsDonnee, "FR", "A47", "OP1", "A4700000002", "10/12/2026", "CM1", "500", "01", "CC1", "31", "01", "01", "01");
            // Number 0101 for the first saver, 0202 and 0203 for the second.
            foreach (string[] vlpNumero in new[] { new[] { "A4700000001", "0101" }, new[] { "A4700000002", "0202" }, new[] { "A4700000002", "0203" } })
                clsTontinewebWSBLL.pvgSouscriptionMobileBanking(clsDonnee, "FR", "A47", "", "", "CI", vlpNumero[1], "10/12/2026", "", "", vlpNumero[0], "01");
            // By account, saver and card 00000002 with type 01: the second saver's two numbers.
            Assert.Equal(new[] { "0202|00000002", "0203|00000002" }, clsTontinewebWSBLL.pvgCompteMobileMappe(clsDonnee, "FR", "A47", "251A4700000002", "A4700000002", "00000002", "", "01")
                .ConvertAll(m => m.SO_TELEPHONE + "|" + m.CT_CODECARTE));
            // Type 02 without account: the first saver's one number.
            Assert.Equal("0101", Assert.Single(clsTontinewebWSBLL.pvgCompteMobileMappe(clsDonnee, "FR", "A47", "", "A4700000001", "00000001", "", "02")).SO_TELEPHONE);
            //La carte d'un autre epargnant, un autre compte, un numero non souscrit
            Assert.Equal("WSB0001", clsTontinewebWSBLL.pvgCompteMobileMappe(clsDonnee, "FR", "A47", "", "A4700000002", "00000001", "", "03")[0].SL_CODEMESSAGE);
            // Account of the first saver with the second saver's id: WSB0001.
            Assert.Equal("WSB0001", clsTontinewebWSBLL.pvgCompteMobileMappe(clsDonnee, "FR", "A47", "251A4700000001", "A4700000002", "00000002", "", "01")[0].SL_CODEMESSAGE);
            // Number 0909 was never subscribed: WSB0001.
            Assert.Equal("WSB0001", clsTontinewebWSBLL.pvgCompteMobileMappe(clsDonnee, "FR", "A47", "", "A4700000002", "", "0909", "06")[0].SL_CODEMESSAGE);
        }
    
        [Fact]
        public void operations_d_argent_controlent_la_session_du_client_avant_la_licence()
        {
            // Client session for saver A4800000001; no other rows are written for A48.
            string SL_CLESESSION = pvgOuvrirSession("client48", "02", "A48", "", "A4800000001");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            //Sans login ou avec une cle fausse : le refus de la session; avec la session du client : le refus de la licence
            Assert.Equal("WSB0003", TontinewebClasse.pvgVirementTontine("10/12/2026", "A48", "", "CPT48", "2000", "1", "00000001", "", "", "", "", "", VERSIONAPK, "0", "FR", "AA").SL_CODEMESSAGE);
            // Right login with key autre: WSB0003.
            Assert.Equal("WSB0003", TontinewebClasse.pvgVirementTontine("10/12/2026", "A48", "", "CPT48", "2000", "1", "00000001", "", "", "client48", "mdp", "autre", VERSIONAPK, "0", "FR", "AA").SL_CODEMESSAGE);
            // Valid session: WSB0004; the pairs that follow repeat this for the DAV transfer, the
            // mobile mapping and the token.
            Assert.Equal("WSB0004", TontinewebClasse.pvgVirementTontine("10/12/2026", "A48", "", "CPT48", "2000", "1", "00000001", "", "", "client48", "mdp", SL_CLESESSION, VERSIONAPK, "0", "FR", "AA").SL_CODEMESSAGE);
            Assert.Equal("WSB0003", TontinewebClasse.pvgVirementDAV("10/12/2026", "A48", "", "ID48", "NUM48", "CLSIG48", "2000", "1", "00000001", "", "", "client48", "mdp", "autre", VERSIONAPK, "0", "FR", "AA").SL_CODEMESSAGE);
            Assert.Equal("WSB0004", TontinewebClasse.pvgVirementDAV("10/12/2026", "A48", "", "ID48", "NUM48", "CLSIG48", "2000", "1", "00000001", "", "", "client48", "mdp", SL_CLESESSION, VERSIONAPK, "0", "FR", "AA").SL_CODEMESSAGE);
            Assert.Equal("WSB0003", TontinewebClasse.pvgCompteMobileMappe("FR", "A48", "CPT48", "A4800000001", "00000001", "", "01", "client48", "mdp", "autre", VERSIONAPK, "AA")[0].SL_CODEMESSAGE);
            Assert.Equal("WSB0004", TontinewebClasse.pvgCompteMobileMappe("FR", "A48", "CPT48", "A4800000001", "00000001", "", "01", "client48", "mdp", SL_CLESESSION, VERSIONAPK, "AA")[0].SL_CODEMESSAGE);
            Assert.Equal("WSB0003", TontinewebClasse.pvgDemandeToken("FR", "A48", "", "03", "A4800000001", "0", "client48", "mdp", "autre", VERSIONAPK, "AA").SL_CODEMESSAGE);
            Assert.Equal("WSB0004", TontinewebClasse.pvgDemandeToken("FR", "A48", "", "03", "A4800000001", "0", "client48", "mdp", SL_CLESESSION, VERSIONAPK, "AA").SL_CODEMESSAGE);
            //Type d'operation ou epargnant absent : un echec
            clsHttoken vlpSansType = TontinewebClasse.pvgDemandeToken("FR", "A48", "", "", "A4800000001", "0", "client48", "mdp", SL_CLESESSION, VERSIONAPK, "AA");
            // The empty operation type is reported as FALSE with this message, not as the licence
            // refusal.
            Assert.Equal("FALSE|Le type opération n'est pas correct !!!", vlpSansType.SL_RESULTAT + "|" + vlpSansType.SL_MESSAGE);
            // Empty saver id: FALSE.
            Assert.Equal("FALSE", TontinewebClasse.pvgDemandeToken("FR", "A48", "", "03", "", "0", "client48", "mdp", SL_CLESESSION, VERSIONAPK, "AA").SL_RESULTAT);
        }

        [Fact]
        public void pvpSouscrire_ne_reprend_pas_le_code_d_une_souscription_existante()
        {
            // Saver with account CPT49 and no card.
            pvgExecuter("INSERT INTO EPARGNANTJOURNALIER (EJ_IDEPARGNANTJOURNALIER, AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER, EJ_NOMEPARGNANTJOURNALIER, CO_CODECOMPTE) VALUES ('A4900000001', 'A49', '00000001', 'KOFFI', 'CPT49')");
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            clsDonnee clsDonnee = new clsDonnee();
            // Two mobile subscriptions, 0700000001 and 0700000002.
            for (int i = 1; i <= 2; i++)
                clsTontinewebWSBLL.pvgSouscriptionMobileBanking(clsDonnee, "FR", "A49", "", "", "CI", "070000000" + i, "10/12/2026", "", "", "A4900000001", "01");
            // The code A4900000001 belongs to the first subscription, since the phones left
            // afterwards begin at 0700000002.
            pvgExecuter("DELETE FROM SOUSCRIPTION WHERE SO_CODESOUSCRIPTION = 'A4900000001'");
            // The new subscription must take a code that clashes with neither remaining row.
            clsTontinewebWSBLL.pvgSouscriptionMobileBanking(clsDonnee, "FR", "A49", "", "", "CI", "0700000003", "10/12/2026", "", "", "A4900000001", "01");
            // Both remaining numbers, sorted by phone.
            Assert.Equal("0700000002|0700000003", pvgLire("SELECT GROUP_CONCAT(SO_TELEPHONE, '|') FROM (SELECT SO_TELEPHONE FROM SOUSCRIPTION WHERE AG_CODEAGENCE = 'A49' ORDER BY SO_TELEPHONE)").Rows[0][0]);
        }
    }
}
