/*
 * Checks the web-service lookups for accounting schema types, schema lines, the chart of accounts,
 * cashier lists, savings cards and parameter value lists against rows seeded into the test
 * database. The static constructor inserts the shared chart-of-accounts and schema rows for the
 * class, and tests that need more rows insert them under agency codes of their own (A12, A13, A15,
 * A16). Six of the eight tests open a session first and pass its key to TontinewebClasse. The
 * other two call clsTontinewebWSBLL directly with a fresh clsDonnee. A refusal comes back as a
 * returned item carrying SL_RESULTAT or SL_CODEMESSAGE, not as an empty list or null.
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
    /// Comptabilite, caissiers, cartes d'un client ou d'un commercial, listes de parametres
    /// </summary>
    public class ComptabiliteTests : clsBaseTest
    {
        /// <summary>
        /// Seeds the rows read by the first four tests; a static constructor runs once, before the
        /// class is first used.
        /// </summary>
        static ComptabiliteTests()
        {
            // P3 shares the 571 prefix with P1 and P2 but has PL_TYPECOMPTE '0002', so the prefix
            // test can show that it is filtered out.
            pvgExecuter("INSERT INTO PLANCOMPTABLE (PL_CODENUMCOMPTE, PL_NUMCOMPTE, PL_LIBELLE, PL_TYPECOMPTE, PL_LETTRAGE) VALUES " +
                "('P1', '571100', 'Caisse principale', '0001', 'I'), ('P2', '571200', 'Caisse secondaire', '0001', 'I'), ('P3', '571000', 'Caisses', '0002', 'I'), ('P4', '251100', 'Epargne tontine', '0001', 'I')");
            // TS3 repeats TS1's object and operation under agency A02, so a lookup in A01 must
            // leave it out.
            pvgExecuter("INSERT INTO TYPESCHEMACOMPTABLE (TS_CODETYPESCHEMACOMPTABLE, AG_CODEAGENCE, OB_NOMOBJET, TO_CODETYPEOPERATION, TS_LIBELLE, TS_PREFIXECOMPTE) VALUES " +
                "('TS1', 'A01', 'TONTINE', '01', 'Versement tontine', '2511'), ('TS2', 'A01', 'TONTINE', '02', 'Retrait tontine', '2511'), ('TS3', 'A02', 'TONTINE', '01', 'Versement tontine', '2511')");
            // SC2 is inserted before SC1, so the expected SC1-then-SC2 result cannot come from
            // insertion order; SC3 hangs off the A02 type TS3 and must not appear for A01.
            pvgExecuter("INSERT INTO SCHEMACOMPTABLE (SC_CODESCHEMACOMPTABLE, SC_SCHEMACOMPTABLECODE, SC_NUMEROORDRE, TS_CODETYPESCHEMACOMPTABLE, SC_SENS, PL_CODENUMCOMPTE, SC_LIBELLE) VALUES " +
                "('SC2', 'VERS', 2, 'TS1', 'C', 'P4', 'Epargne'), ('SC1', 'VERS', 1, 'TS1', 'D', 'P1', 'Caisse'), ('SC3', 'VERS', 1, 'TS3', 'D', 'P1', 'Caisse')");
        }

        [Fact]
        public void pvgChargerDansDataSet3Operations_rend_les_types_de_schema_de_l_objet_et_de_l_operation_dans_l_agence()
        {
            string SL_CLESESSION = pvgSessionOperateur("typesschema");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // Only TS1 matches agency A01, object TONTINE and operation 01: TS2 has operation 02
            // and TS3 is in A02.
            clsTypeschemacomptable clsTypeschemacomptable = Assert.Single(TontinewebClasse.pvgChargerDansDataSet3Operations("", "A01", "TONTINE", "01", "typesschema", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA"));
            Assert.Equal("TS1|Versement tontine|2511", clsTypeschemacomptable.TS_CODETYPESCHEMACOMPTABLE + "|" + clsTypeschemacomptable.TS_LIBELLE + "|" + clsTypeschemacomptable.TS_PREFIXECOMPTE);
            // An object with no schema types still returns at least one item, flagged FALSE.
            Assert.Equal("FALSE", TontinewebClasse.pvgChargerDansDataSet3Operations("", "A01", "CAISSE", "01", "typesschema", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA")[0].SL_RESULTAT);
            // An empty object name is answered with code MSB0074 in the first item.
            Assert.Equal("MSB0074", TontinewebClasse.pvgChargerDansDataSet3Operations("", "A01", "", "01", "typesschema", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgChargerDansDataSetSC_SCHEMACOMPTABLECODE_rend_les_lignes_du_schema_dans_l_ordre()
        {
            string SL_CLESESSION = pvgSessionOperateur("lignesschema");
            // Schema VERS has lines SC1, SC2 and SC3, but SC3's type TS3 belongs to A02, so only
            // two lines come back.
            List<clsSchemacomptable> vlpLignes = new TontinewebClasse().pvgChargerDansDataSetSC_SCHEMACOMPTABLECODE("", "A01", "TONTINE", "VERS", "lignesschema", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA");
            Assert.Equal(new[] { "SC1|D|P1", "SC2|C|P4" }, vlpLignes.ConvertAll(l => l.SC_CODESCHEMACOMPTABLE + "|" + l.SC_SENS + "|" + l.PL_CODENUMCOMPTE));
        }

        [Fact]
        public void pvgTableLabelSchemacomptable_rend_le_type_de_schema_ou_rien()
        {
            string SL_CLESESSION = pvgSessionOperateur("libelleschema");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // A known type code returns its label; the unknown TS9 returns an object carrying
            // WSB0001 rather than null.
            Assert.Equal("Retrait tontine", TontinewebClasse.pvgTableLabelSchemacomptable("", "A01", "TS2", "libelleschema", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA").TS_LIBELLE);
            Assert.Equal("WSB0001", TontinewebClasse.pvgTableLabelSchemacomptable("", "A01", "TS9", "libelleschema", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA").SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgChargerDansDataSetPlancomptable_rend_les_comptes_terminaux_dont_le_numero_commence_ainsi()
        {
            string SL_CLESESSION = pvgSessionOperateur("plan");
            // Prefix 571 matches P1, P2 and P3; P3 drops out on its account type and P4 (251100)
            // never matches.
            List<clsPlancomptable> vlpComptes = new TontinewebClasse().pvgChargerDansDataSetPlancomptable("", "A01", "571", "plan", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA");
            Assert.Equal(new[] { "P1", "P2" }, vlpComptes.ConvertAll(c => c.PL_CODENUMCOMPTE));
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboOP_CAISSIERPassationFond_laisse_de_cote_l_operateur_et_les_non_caissiers()
        {
            // In A12: CA1 is the caller, CA2 is a cashier with an open day, CA3 is a cashier with
            // a closed day, and CO1 is not a cashier.
            pvgExecuter("INSERT INTO OPERATEUR (OP_CODEOPERATEUR, AG_CODEAGENCE, OP_NOMPRENOM, OP_CAISSIER, OP_JOURNEEOUVERTE) VALUES " +
                "('CA1', 'A12', 'Caissier 1', 'O', 'O'), ('CA2', 'A12', 'Caissier 2', 'O', 'O'), ('CA3', 'A12', 'Caissier 3', 'O', 'N'), ('CO1', 'A12', 'Collecteur', 'N', 'O')");
            string SL_CLESESSION = pvgSessionOperateur("passation");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // With day filter O, CA1 is left out as the handing-over operator, CA3 by its closed
            // day and CO1 as a non-cashier, leaving CA2 alone.
            List<clsOperateur> vlpCaissiers = TontinewebClasse.pvgChargerDansDataSetPourComboOP_CAISSIERPassationFond("", "A12", "O", "CA1", "passation", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA");
            Assert.Equal("Caissier 2", Assert.Single(vlpCaissiers).OP_NOMPRENOM);
            // With day filter N, only CA3 matches.
            Assert.Equal("CA3", Assert.Single(TontinewebClasse.pvgChargerDansDataSetPourComboOP_CAISSIERPassationFond("", "A12", "N", "CA1", "passation", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA")).OP_CODEOPERATEUR);
        }

        [Fact]
        public void pvgSelectCarteCarnet_apres_la_licence_rend_les_cartes_de_l_epargnant_ou_du_commercial()
        {
            // Two savers in A13; EJS1 holds S1 and S2 under two commercials, EJS2 holds S3 under
            // CMS.
            pvgExecuter("INSERT INTO EPARGNANTJOURNALIER (EJ_IDEPARGNANTJOURNALIER, AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER, EJ_NOMEPARGNANTJOURNALIER) VALUES ('EJS1', 'A13', '00000001', 'YAO'), ('EJS2', 'A13', '00000002', 'KONAN')");
            pvgExecuter("INSERT INTO TONTINECARTE (CT_IDCARTE, AG_CODEAGENCE, CT_CODECARTE, EJ_IDEPARGNANTJOURNALIER, CM_IDCOMMERCIAL, CT_DATECREATION) VALUES " +
                "('S1', 'A13', '00000011', 'EJS1', 'CMS', '2026-12-10'), ('S2', 'A13', '00000012', 'EJS1', 'CMT', '2026-12-10'), ('S3', 'A13', '00000013', 'EJS2', 'CMS', '2026-12-10')");
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            clsDonnee clsDonnee = new clsDonnee();

            // Type 01 with saver code 00000001 returns both of that saver's cards, with the
            // saver's name filled in from EPARGNANTJOURNALIER.
            List<clsTontineCarte> vlpEpargnant = clsTontinewebWSBLL.pvgSelectCarteCarnet(clsDonnee, "A13", "00000001", "", "10/12/2026", "FR", "OP1", "", "01");
            Assert.Equal(new[] { "S1", "S2" }, vlpEpargnant.ConvertAll(c => c.CT_IDCARTE));
            Assert.Equal("YAO", vlpEpargnant[0].EJ_NOMEPARGNANTJOURNALIER);
            // Type 02 with commercial CMS and no saver code returns CMS's cards across savers: S1
            // and S3.
            Assert.Equal(new[] { "S1", "S3" }, clsTontinewebWSBLL.pvgSelectCarteCarnet(clsDonnee, "A13", "", "", "10/12/2026", "FR", "OP1", "CMS", "02").ConvertAll(c => c.CT_IDCARTE));
            // Adding card code 00000012 narrows the saver's cards to S2.
            Assert.Equal("S2", Assert.Single(clsTontinewebWSBLL.pvgSelectCarteCarnet(clsDonnee, "A13", "00000001", "00000012", "10/12/2026", "FR", "OP1", "", "01")).CT_IDCARTE);
            // Agency A14 has no cards, so the answer carries WSB0001.
            Assert.Equal("WSB0001", clsTontinewebWSBLL.pvgSelectCarteCarnet(clsDonnee, "A14", "00000001", "", "10/12/2026", "FR", "OP1", "", "01")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgSelectCarteCarnetClient_sans_licence_repond_le_refus()
        {
            string SL_CLESESSION = pvgOuvrirSession("clientcartes", "01", "A13", "", "CLC");
            // This session goes through pvgOuvrirSession with profile 01, and the web entry point
            // answers with a single WSB0004 item.
            List<clsTontineCarte> vlpCartes = new TontinewebClasse().pvgSelectCarteCarnetClient("10/12/2026", "A13", "1", "11", "clientcartes", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA:BB", "OP1", "", "01");
            Assert.Equal("WSB0004", Assert.Single(vlpCartes).SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgParametrelistevaleur_apres_la_licence_filtre_par_code_sexe_et_montant()
        {
            // Two A15 rows share code 01 and differ by sex, one A15 row has code 02 and amount
            // 1000, and one row sits in A16.
            pvgExecuter("INSERT INTO PARAMETRELISTEVALEUR (AG_CODEAGENCE, PL_CODEPARAMETRELISTE, VP_CODE, VP_LIBELLE, SX_CODESEXE, VP_MONTANT, VP_VALEUR) VALUES " +
                "('A15', 'FRAIS', '01', 'Frais femme', 'F', 500, '100'), ('A15', 'FRAIS', '01', 'Frais homme', 'M', 500, '150'), ('A15', 'FRAIS', '02', 'Frais femme', 'F', 1000, '200'), ('A16', 'FRAIS', '01', 'Autre agence', 'F', 500, '300')");
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            // Empty filters return every FRAIS row of A15 (three) and none from A16.
            Assert.Equal(3, clsTontinewebWSBLL.pvgParametrelistevaleur(new clsDonnee(), "A15", "", "", "FRAIS", "", "", "").Count);
            // Code 01, sex F and amount 500 together select only the row valued 100.
            Assert.Equal("100", Assert.Single(clsTontinewebWSBLL.pvgParametrelistevaleur(new clsDonnee(), "A15", "01", "F", "FRAIS", "500", "", "")).VP_VALEUR);
            // With the list code also empty, amount 1000 alone selects the row valued 200.
            Assert.Equal("200", Assert.Single(clsTontinewebWSBLL.pvgParametrelistevaleur(new clsDonnee(), "A15", "", "", "", "1000", "", "")).VP_VALEUR);
            // Code 03 matches nothing, and the first item is flagged FALSE.
            Assert.Equal("FALSE", clsTontinewebWSBLL.pvgParametrelistevaleur(new clsDonnee(), "A15", "03", "", "FRAIS", "", "", "")[0].SL_RESULTAT);
        }
    }
}
