/*
 * Builds one saver through the BLL in the static constructor, then checks the statement, journal,
 * reprint, booklet, portfolio, client list, versement, transfer and network queries against that
 * data. The constructor creates the client and its account, a card, three versements of 500 on
 * three consecutive days, and a transfer of 2000 from account CPT70 taken through steps 0, 3 and
 * 4. CO_CODECOMPTE and MC_NUMPIECE keep the account code and the last receipt number so assertions
 * can rebuild expected texts. Most tests call clsTontinewebWSBLL directly; those going through
 * TontinewebClasse check that input and session refusals come before the licence refusal.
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
    /// Releves, brouillard, reedition, carnets, portefeuille, listes des clients, versements, virements et reseau : sur un
    /// epargnant, une carte, des versements et un virement faits par la BLL
    /// </summary>
    public class ReleveTests : clsBaseTest
    {
        /// <summary>
        /// Shared by the static constructor and the tests; static field initializers run before the
        /// static constructor body, so it exists when the setup uses it.
        /// </summary>
        private static readonly clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
        /// <summary>
        /// Account code returned by pvgCreationClientTontine, used to filter statements and to
        /// rebuild the receipt text.
        /// </summary>
        private static readonly string CO_CODECOMPTE;
        /// <summary>
        /// Receipt number of the last versement of the loop, so it belongs to the third day.
        /// </summary>
        private static readonly string MC_NUMPIECE;

        static ReleveTests()
        {
            // One clsDonnee is reused for every setup call.
            clsDonnee clsDonnee = new clsDonnee();
            // Operator OP70 on point of sale PV70, the operator named by the client creation and
            // the versements.
            pvgExecuter("INSERT INTO OPERATEUR (OP_CODEOPERATEUR, AG_CODEAGENCE, PV_CODEPOINTVENTE) VALUES ('OP70', 'A70', 'PV70')");
            // Creates the saver in A70 for commercial CM70 and keeps the account of the first
            // result line.
            CO_CODECOMPTE = clsTontinewebWSBLL.pvgCreationClientTontine(clsDonnee, "FR", "A70", "OP70", "", "", "", "", "", "", "", "KOFFI", "AWA", "01/12/2026", "01/01/1990", "", "0707700001", "", "", "", "", "",
                "", "0", "CM70", "500", "", "01")[0].CO_CODECOMPTE;
            // Card 00000001 for saver A7000000001 under the same commercial CM70, which the
            // portfolio test finds again.
            clsTontinewebWSBLL.pvgCreationCarteTontine(clsDonnee, "FR", "A70", "OP70", "A7000000001", "01/12/2026", "CM70", "500", "01", "", "31", "01", "02", "01");
            // Three versements of 500, one per day; each pass overwrites MC_NUMPIECE, so only the
            // last receipt is kept, and the booklet balance checked later is 3 × 500 = 1500.
            foreach (string DATEJOURNEE in new[] { "09/12/2026", "10/12/2026", "11/12/2026" })
                MC_NUMPIECE = clsTontinewebWSBLL.pvgVersementTontine(clsDonnee, "FR", "A70", "15", "1", "00000001", "01", "", "", "", "KOFFI", "", "", "500", "", DATEJOURNEE, "OP70", "", "01")[0].NUMEROBORDEREAU;
            // Credits 5000 to CPT70 so the transfer of 2000 has funds to withdraw.
            pvgExecuter("INSERT INTO MOUVEMENTCOMPTABLE (AG_CODEAGENCE, MC_NUMPIECE, MC_NUMSEQUENCE, MC_DATEPIECE, CO_CODECOMPTE, MC_SENS, MC_MONTANT, MC_DATESAISIE) VALUES ('A70', '900', 1, '2026-12-01', 'CPT70', 'C', 5000, '2026-12-01')");
            // Transfer VT70 taken through steps 0, 3 and 4 in turn; the transfer list test expects
            // it left at status 4.
            foreach (string TYPEOPERATION in new[] { "0", "3", "4" })
                clsTontinewebWSBLL.pvgVirementTontine(clsDonnee, "A70", "VT70", "CPT70", "2000", "1", "", "00000001", "10/12/2026", "10/12/2026", "VT70", "", TYPEOPERATION);
        }

        [Fact]
        public void pvgUserTransaction_apres_la_licence_rend_les_versements_du_compte_entre_les_dates()
        {
            // Finds the account by agency and saver code; exactly one is expected.
            List<clsMiccompte> vlpComptes = clsTontinewebWSBLL.pvgSelectPourReleveCompte(new clsDonnee(), new[] { "A70", "00000001" });
            Assert.Equal(CO_CODECOMPTE, Assert.Single(vlpComptes).CO_CODECOMPTE);
            // From the second to the third versement day with up to 10 lines: the first day's 500
            // falls outside, leaving two credits.
            List<clsTontinewebUserTransaction> vlpReleve = clsTontinewebWSBLL.pvgUserTransaction(new clsDonnee(), "FR", "A70", "OP70", "", "", "00000001", CO_CODECOMPTE, "10/12/2026", "11/12/2026", 10, "A7000000001");
            Assert.Equal(new[] { "2026-12-10|C|500", "2026-12-11|C|500" }, vlpReleve.ConvertAll(l => l.MC_DATEPIECE + "|" + l.MC_SENS + "|" + l.MC_MONTANT));
            // Over the whole month but with a line count of 1, a single line comes back.
            Assert.Single(clsTontinewebWSBLL.pvgUserTransaction(new clsDonnee(), "FR", "A70", "OP70", "", "", "00000001", CO_CODECOMPTE, "01/12/2026", "31/12/2026", 1, ""));
        }

        [Fact]
        public void pvgUserTransactionClient_refuse_un_nombre_de_lignes_avec_une_lettre_puis_la_licence()
        {
            string SL_CLESESSION = pvgOuvrirSession("client70", "02", "A70", "", "A7000000001");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // Line count 1O holds a letter O: MSB0007, returned before the licence check.
            Assert.Equal("MSB0007", TontinewebClasse.pvgUserTransactionClient("", "A70", "1", "", "A7000000001", "", "10/12/2026", "11/12/2026", "1O", "A7000000001", "client70", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
            // Valid input and session: the licence refusal WSB0004.
            Assert.Equal("WSB0004", TontinewebClasse.pvgUserTransactionClient("", "A70", "1", "", "A7000000001", "", "10/12/2026", "11/12/2026", "10", "A7000000001", "client70", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
            //Client sans compte : le refus de la session d'abord, puis l'absence de compte
            Assert.Equal("WSB0003", TontinewebClasse.pvgUserTransactionClient("", "A70", "99", "", "A7000000001", "", "10/12/2026", "11/12/2026", "10", "A7000000001", "client70", "mdp", "autre", VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
            // With the right key the missing account 99 is reported as MSB0278.
            Assert.Equal("MSB0278", TontinewebClasse.pvgUserTransactionClient("", "A70", "99", "", "A7000000001", "", "10/12/2026", "11/12/2026", "10", "A7000000001", "client70", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
            // Same order for the agent entry: a wrong key gives WSB0003, the agent's own session
            // gives MSB0278 for account 99.
            string SL_CLESESSIONAGENT = pvgSessionOperateur("agent70");
            Assert.Equal("WSB0003", TontinewebClasse.pvgUserTransaction("", "A70", "99", "OP70", "", "", "10/12/2026", "11/12/2026", "10", "A7000000001", "agent70", "mdp", "autre", VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
            Assert.Equal("MSB0278", TontinewebClasse.pvgUserTransaction("", "A70", "99", "OP70", "", "", "10/12/2026", "11/12/2026", "10", "A7000000001", "agent70", "mdp", SL_CLESESSIONAGENT, VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgBrouillard_apres_la_licence_rend_les_operations_de_l_agent_ce_jour()
        {
            // OP70 on the second day: the versement of that day books a credit then a debit, like
            // the receipt lines checked in VersementsTests.
            List<clsTontinewebUserTransaction> vlpBrouillard = clsTontinewebWSBLL.pvgBrouillard(new clsDonnee(), "FR", "A70", "OP70", "10/12/2026");
            Assert.Equal(new[] { "C", "D" }, vlpBrouillard.ConvertAll(l => l.MC_SENS));
            // OP71 has no operations in this data: WSB0001.
            Assert.Equal("WSB0001", clsTontinewebWSBLL.pvgBrouillard(new clsDonnee(), "FR", "A70", "OP71", "10/12/2026")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgReedition_apres_la_licence_retrouve_le_recu_et_avec_02_laisse_le_SMS()
        {
            // The last receipt, looked up on its own day.
            clsReedition vlpRecu = clsTontinewebWSBLL.pvgReedition(new clsDonnee(), "FR", "A70", "11/12/2026", MC_NUMPIECE, "", "")[0];
            // The expected text rebuilds the receipt from MC_NUMPIECE, the ISO date of the piece,
            // card 00000001, the amount 500 and CO_CODECOMPTE.
            Assert.Equal("Reçu n° " + MC_NUMPIECE + " du 2026-12-11 : Versement tontine carte 00000001 de 500 sur le compte " + CO_CODECOMPTE + ".", vlpRecu.SL_MESSAGECLIENT);
            // Same receipt number asked on the previous day is not found: WSB0001.
            Assert.Equal("WSB0001", clsTontinewebWSBLL.pvgReedition(new clsDonnee(), "FR", "A70", "10/12/2026", MC_NUMPIECE, "", "")[0].SL_CODEMESSAGE);
            // Feeds the reprint fields into SMS processing with a new phone number and operation
            // code 0023; the SMSOUT row for that number must then hold the receipt text.
            new clsSmsoutWSBLL().pvgTraitementSms(new clsDonnee(), "A70", vlpRecu.PV_CODEPOINTVENTE, vlpRecu.CO_CODECOMPTE, vlpRecu.OB_NOMOBJET, "0707700002", vlpRecu.OP_CODEOPERATEUR, System.DateTime.Parse(vlpRecu.MC_DATEPIECE),
                "", vlpRecu.CL_IDCLIENT, "", vlpRecu.SL_MESSAGECLIENT, "0023", "0", "01/01/1900", "0", "0", "N", "0", vlpRecu.SL_LIBELLE1, vlpRecu.SL_LIBELLE2);
            Assert.Equal(vlpRecu.SL_MESSAGECLIENT, pvgLire("SELECT SM_MESSAGE FROM SMSOUT WHERE SM_TELEPHONE = '0707700002'").Rows[0][0]);
            // A receipt number with a letter is rejected with MSB0261, even with the key cle that
            // fails the session check in other tests.
            Assert.Equal("MSB0261", new TontinewebClasse().pvgReedition("", "A70", "11/12/2026", "12A", "", "01", "agent", "mdp", "cle", VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgCarnetsClient_apres_la_licence_rend_les_carnets_du_client()
        {
            // One booklet for the saver; its balance is the three versements of 500.
            clsTontineCarnet clsTontineCarnet = Assert.Single(clsTontinewebWSBLL.pvgSelectCarnetsClient(new clsDonnee(), "A70", "FR", "00000001", ""));
            Assert.Equal("Carnet|1500", clsTontineCarnet.TC_LIBELLE + "|" + clsTontineCarnet.CT_SOLDE);
            // Filtering on operator OP71 yields WSB0001.
            Assert.Equal("WSB0001", clsTontinewebWSBLL.pvgSelectCarnetsClient(new clsDonnee(), "A70", "FR", "00000001", "OP71")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgSituationportefeuilleclient_apres_la_licence_rend_les_cartes_du_commercial()
        {
            // Cards of commercial CM70: the one card created by the constructor.
            Assert.Equal("KOFFI", Assert.Single(clsTontinewebWSBLL.pvgSituationportefeuilleclient(new clsDonnee(), "A70", "", "", "10/12/2026", "CM70", "FR", "OP70")).EJ_NOMEPARGNANTJOURNALIER);
            // CM71 has no cards: WSB0001.
            Assert.Equal("WSB0001", clsTontinewebWSBLL.pvgSituationportefeuilleclient(new clsDonnee(), "A70", "", "", "10/12/2026", "CM71", "FR", "OP70")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgListeDesClients_apres_la_licence_rend_les_epargnants_crees_sur_la_periode_et_refuse_des_dates_inversees()
        {
            // Point of sale PV70, a name fragment and the whole month: the one saver, created on
            // the first day.
            Assert.Equal("00000001", Assert.Single(clsTontinewebWSBLL.pvgListeDesClients(new clsDonnee(), "FR", "A70", "PV70", "", "", "KOF", "", "01/12/2026", "31/12/2026", 10, "", "", "", "", "04")).EJ_CODEEPARGNANTJOURNALIER);
            // The same month from the second day leaves out the saver created on the first:
            // WSB0001.
            Assert.Equal("WSB0001", clsTontinewebWSBLL.pvgListeDesClients(new clsDonnee(), "FR", "A70", "", "", "", "", "", "02/12/2026", "31/12/2026", 10, "", "", "", "", "04")[0].SL_CODEMESSAGE);
            // Start after end: MSB0065 from the service, answered before the key cle is checked.
            Assert.Equal("MSB0065", new TontinewebClasse().pvgListeDesClients("", "A70", "PV70", "", "", "", "", "31/12/2026", "01/12/2026", "10", "", "agent", "mdp", "cle", VERSIONAPK, "04", "FR", "AA")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgListeDesTransactionTontine_apres_la_licence_rend_les_versements_entre_les_jours()
        {
            // Versements from the first to the second day: two of 500, the third day's is outside.
            List<clsTransactiontontine> vlpVersements = clsTontinewebWSBLL.pvgListeDesTransactionTontine(new clsDonnee(), "FR", "A70", "00000001", "", "00000001", "09/12/2026", "10/12/2026", "04");
            Assert.Equal(new[] { "2026-12-09|500", "2026-12-10|500" }, vlpVersements.ConvertAll(v => v.MC_DATEPIECE + "|" + v.MC_MONTANT));
            // A phone number that matches no saver: WSB0001.
            Assert.Equal("WSB0001", clsTontinewebWSBLL.pvgListeDesTransactionTontine(new clsDonnee(), "FR", "A70", "", "0700000000", "", "09/12/2026", "10/12/2026", "04")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgListeDesVirementTontine_apres_la_licence_rend_les_virements_vers_les_cartes()
        {
            // Wide date range: the one transfer VT70, left at status 4 by the constructor, for
            // 2000.
            clsTransactiontontine clsTransactiontontine = Assert.Single(clsTontinewebWSBLL.pvgListeDesVirementTontine(new clsDonnee(), "FR", "A70", "", "00000001", "01/01/2000", "31/12/2999", "04"));
            Assert.Equal("VT70|4|2000", clsTransactiontontine.VR_NUMEROTRANSACTION + "|" + clsTransactiontontine.VR_STATUT + "|" + clsTransactiontontine.MC_MONTANT);
        }

        [Fact]
        public void pvgReseau_apres_la_licence_rend_les_points_de_vente_de_l_adresse()
        {
            // Three points of sale in A71; only the first two match the address text searched
            // below.
            pvgExecuter("INSERT INTO POINTVENTE (PV_CODEPOINTVENTE, AG_CODEAGENCE, PV_RAISONSOCIAL, PV_ADRESSEGEOGRAPHIQUE) VALUES ('PR1', 'A71', 'Marché', 'Abobo gare'), ('PR2', 'A71', 'Gare', 'Abobo baoulé'), ('PR3', 'A71', 'Port', 'Treichville')");
            // Matching addresses, up to 10 rows.
            Assert.Equal(new[] { "PR1", "PR2" }, clsTontinewebWSBLL.pvgReseau(new clsDonnee(), 10, "Abobo", "", "", "").ConvertAll(r => r.PV_CODEPOINTVENTE));
            // Same search limited to 1 returns one row.
            Assert.Single(clsTontinewebWSBLL.pvgReseau(new clsDonnee(), 1, "Abobo", "", "", ""));
        }
    }
}
