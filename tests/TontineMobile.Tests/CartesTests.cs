/*
 * Tests card creation, the accounting of a card print, and the transfer and activation of savers
 * through TontinewebClasse, then checks the outcome in SL_RESULTAT or SL_CODEMESSAGE and in the
 * tables read back with pvgLire. Each test first calls pvpEpargnant to insert an opened working
 * day and a saver, because the service calls check both. Each test works under its own agency
 * code, and every query filters on that code. The deferred-card test shows that a failing element
 * leaves the others' cards in place, while the transfer test shows that a failing saver stops the
 * whole batch.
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
    /// Cartes (creation directe et differee, impression) et portefeuilles des commerciaux (transfert, activation)
    /// </summary>
    public class CartesTests : clsBaseTest
    {
        //Agence ouverte le 10/12/2026 et son epargnant
        private static void pvpEpargnant(string AG_CODEAGENCE, string EJ_IDEPARGNANTJOURNALIER, string CM_IDCOMMERCIAL)
        {
            // INSERT OR IGNORE lets several savers be added under one agency without a conflict on
            // the day row; the transfer test calls this three times for A34.
            pvgExecuter("INSERT OR IGNORE INTO JOURNEETRAVAIL (AG_CODEAGENCE, JT_DATEJOURNEETRAVAIL, JT_STATUT) VALUES (@P0, '2026-12-10', 'O')", AG_CODEAGENCE);
            pvgExecuter("INSERT INTO EPARGNANTJOURNALIER (EJ_IDEPARGNANTJOURNALIER, AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER, EJ_NOMEPARGNANTJOURNALIER, CM_IDCOMMERCIAL, CO_CODECOMPTE) VALUES (@P0, @P1, @P2, 'KOFFI', @P3, @P4)",
                EJ_IDEPARGNANTJOURNALIER, AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER.Substring(AG_CODEAGENCE.Length), CM_IDCOMMERCIAL, "251" + EJ_IDEPARGNANTJOURNALIER);
        }

        private static clsMiccomptewebResultat pvpCreerCarte(string DATEJOURNEE, string AG_CODEAGENCE, string EJ_IDEPARGNANTJOURNALIER, string TC_CODECARTETYPECARNET)
        {
            return new TontinewebClasse().pvgCreationCarteTontine("FR", AG_CODEAGENCE, "OP1", EJ_IDEPARGNANTJOURNALIER, DATEJOURNEE, "CM1", "500", "01", "CC1", "31", "01", TC_CODECARTETYPECARNET, "agent", "mdp", "AA", "01");
        }

        [Fact]
        public void pvgCreationCarteTontine_cree_une_carte_que_la_liste_des_cartes_montre()
        {
            pvpEpargnant("A30", "A3000000001", "CM1");
            // Two cards for the same saver are numbered in creation order, as 00000001 and then
            // 00000002.
            Assert.Equal("TRUE", pvpCreerCarte("10/12/2026", "A30", "A3000000001", "01").SL_RESULTAT);
            Assert.Equal("TRUE", pvpCreerCarte("10/12/2026", "A30", "A3000000001", "02").SL_RESULTAT);
            List<clsTontineCarte> vlpCartes = new clsTontinewebWSBLL().pvgChargerDansDataSetPourComboCartes(new clsDonnee(), "A3000000001", "FR", "01");
            Assert.Equal(new[] { "00000001|500|31|CM1", "00000002|500|31|CM1" }, vlpCartes.ConvertAll(c => c.CT_CODECARTE + "|" + c.MI_VALEUR + "|" + c.CT_DUREE + "|" + c.CM_IDCOMMERCIAL));
        }

        [Fact]
        public void pvgCreationCarteTontine_refuse_une_journee_non_ouverte_une_date_invalide_et_un_epargnant_inconnu()
        {
            pvpEpargnant("A31", "A3100000001", "CM1");
            // Only one day was opened by pvpEpargnant, so the following day is refused with
            // GNE0076.
            Assert.Equal("GNE0076", pvpCreerCarte("11/12/2026", "A31", "A3100000001", "01").SL_CODEMESSAGE);
            // The month position holds 31, so the string is not a valid day/month/year date and
            // the call returns MSB0015.
            Assert.Equal("MSB0015", pvpCreerCarte("2026-31-12", "A31", "A3100000001", "01").SL_CODEMESSAGE);
            // This saver id was never inserted, so the call returns WSB0018.
            Assert.Equal("WSB0018", pvpCreerCarte("10/12/2026", "A31", "A3199999999", "01").SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgCreationCarteTontineDiffere_cree_une_carte_par_element()
        {
            pvpEpargnant("A32", "A3200000001", "CM1");
            List<clsParametreCartediffere> vlpElements = new List<clsParametreCartediffere>();
            for (int i = 0; i < 2; i++)
                vlpElements.Add(new clsParametreCartediffere { LG_CODELANGUE = "FR", AG_CODEAGENCE = "A32", OP_CODEOPERATEUR = "OP1", EJ_IDEPARGNANTJOURNALIER = "A3200000001", DATEJOURNEE = "10/12/2026",
                    CM_IDCOMMERCIAL = "CM1", MI_VALEUR = "200", TC_CODECARTETYPECARNET = "01", SL_LOGIN = "agent", SL_MOTPASSE = "mdp", OS_MACADRESSE = "AA", TYPEOPERATION = "01" });
            // This makes the first of the two elements point to a saver that does not exist.
            vlpElements[0].EJ_IDEPARGNANTJOURNALIER = "A3299999999";
            //Un element en echec : son message, meme si le dernier reussit
            Assert.Equal("WSB0018", new TontinewebClasse().pvgCreationCarteTontineDiffere(vlpElements).SL_CODEMESSAGE);
            // Once the id is restored, both elements succeed.
            vlpElements[0].EJ_IDEPARGNANTJOURNALIER = "A3200000001";
            Assert.Equal("TRUE", new TontinewebClasse().pvgCreationCarteTontineDiffere(vlpElements).SL_RESULTAT);
            // The result is 3: one card from the second element of the failed call, plus two from
            // the successful call. A failing element therefore does not undo the cards already
            // created in the same list.
            Assert.Equal(3, pvgLire("SELECT * FROM TONTINECARTE WHERE AG_CODEAGENCE = 'A32'").Rows.Count);
        }

        [Fact]
        public void pvgComptabilisationImpression_passe_les_frais_du_type_de_carte_sur_le_compte_de_l_epargnant()
        {
            pvpEpargnant("A33", "A3300000007", "CM1");
            pvpCreerCarte("10/12/2026", "A33", "A3300000007", "02");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            Assert.Equal("TRUE", TontinewebClasse.pvgComptabilisationImpression("10/12/2026", "A33", "7", "00000001", "10/12/2026", "OP1", "FR", "agent", "mdp", "04", "AA").SL_RESULTAT);
            var vlpMouvements = pvgLire("SELECT CO_CODECOMPTE, MC_SENS, MC_MONTANT FROM MOUVEMENTCOMPTABLE WHERE AG_CODEAGENCE = 'A33' ORDER BY MC_NUMSEQUENCE");
            // The first movement debits the saver's "251" account by 500, the fee of card type
            // "02".
            Assert.Equal("251A3300000007|D|500", string.Join("|", vlpMouvements.Rows[0].ItemArray));
            // The second movement is the matching credit.
            Assert.Equal("C", vlpMouvements.Rows[1]["MC_SENS"]);
            // The print date is stored as yyyy-mm-dd.
            Assert.Equal("2026-12-10", pvgLire("SELECT CT_DATEIMPRESSION FROM TONTINECARTE WHERE AG_CODEAGENCE = 'A33'").Rows[0][0]);
            //Carte d'un autre epargnant
            Assert.Equal("WSB0021", TontinewebClasse.pvgComptabilisationImpression("10/12/2026", "A33", "8", "00000001", "", "OP1", "FR", "agent", "mdp", "04", "AA").SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgTransfertPortefeuilleClientTontine_passe_l_epargnant_et_ses_cartes_au_commercial_final()
        {
            // Savers 1 and 3 belong to CMA, and saver 2 belongs to CMC.
            pvpEpargnant("A34", "A3400000001", "CMA");
            pvpEpargnant("A34", "A3400000002", "CMC");
            pvpEpargnant("A34", "A3400000003", "CMA");
            pvpCreerCarte("10/12/2026", "A34", "A3400000001", "01");
            pvgCreerCompteWeb("agent34", "mdp", "04", "A34", "OP1", "");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            Assert.Equal("WSB0006", TontinewebClasse.pvgTransfertPortefeuilleClientTontine("FR", "A34", "CMA", "CMB", new[] { "A3400000001" }, "OP1", "10/12/2026", "agent34", "faux", "AA", "01").SL_CODEMESSAGE);
            Assert.Equal("TRUE", TontinewebClasse.pvgTransfertPortefeuilleClientTontine("FR", "A34", "CMA", "CMB", new[] { "A3400000001" }, "OP1", "10/12/2026", "agent34", "mdp", "AA", "01").SL_RESULTAT);
            // The join returns one row because saver 1 has exactly one card, and the saver and
            // that card both now carry CMB.
            Assert.Equal("CMB|CMB", pvgLire("SELECT E.CM_IDCOMMERCIAL || '|' || C.CM_IDCOMMERCIAL FROM EPARGNANTJOURNALIER E INNER JOIN TONTINECARTE C ON C.EJ_IDEPARGNANTJOURNALIER = E.EJ_IDEPARGNANTJOURNALIER WHERE E.EJ_IDEPARGNANTJOURNALIER = 'A3400000001'").Rows[0][0]);

            // The same commercial as source and target is refused with WSB0019.
            Assert.Equal("WSB0019", TontinewebClasse.pvgTransfertPortefeuilleClientTontine("FR", "A34", "CMB", "CMB", new[] { "A3400000001" }, "OP1", "10/12/2026", "agent34", "mdp", "AA", "01").SL_CODEMESSAGE);
            // Saver 2 belongs to CMC, not to the source CMA, so the call returns WSB0020.
            Assert.Equal("WSB0020", TontinewebClasse.pvgTransfertPortefeuilleClientTontine("FR", "A34", "CMA", "CMB", new[] { "A3400000002" }, "OP1", "10/12/2026", "agent34", "mdp", "AA", "01").SL_CODEMESSAGE);
            Assert.Equal("WSB0018", TontinewebClasse.pvgTransfertPortefeuilleClientTontine("FR", "A34", "CMA", "CMB", new[] { "A3499999999" }, "OP1", "10/12/2026", "agent34", "mdp", "AA", "01").SL_CODEMESSAGE);
            //Un epargnant en echec dans le lot : son message, et rien n'est transfere
            Assert.Equal("WSB0020", TontinewebClasse.pvgTransfertPortefeuilleClientTontine("FR", "A34", "CMA", "CMB", new[] { "A3400000002", "A3400000003" }, "OP1", "10/12/2026", "agent34", "mdp", "AA", "01").SL_CODEMESSAGE);
            // Saver 3 is valid but still belongs to CMA, so one failure in the batch stops the
            // whole transfer.
            Assert.Equal("CMA", pvgLire("SELECT CM_IDCOMMERCIAL FROM EPARGNANTJOURNALIER WHERE EJ_IDEPARGNANTJOURNALIER = 'A3400000003'").Rows[0][0]);
        }

        [Fact]
        public void pvgActivationDesactivationClientTontine_desactive_puis_reactive_l_epargnant()
        {
            pvpEpargnant("A35", "A3500000001", "CM1");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            pvgCreerCompteWeb("agent35", "mdp", "04", "A35", "OP1", "");
            // A wrong password is refused before the saver's status changes.
            Assert.Equal("WSB0006", TontinewebClasse.pvgActivationDesactivationClientTontine("FR", "A35", "A3500000001", "OP1", "10/12/2026", "agent35", "faux", "AA", "02").SL_CODEMESSAGE);
            Assert.Equal("TRUE", TontinewebClasse.pvgActivationDesactivationClientTontine("FR", "A35", "A3500000001", "OP1", "10/12/2026", "agent35", "mdp", "AA", "02").SL_RESULTAT);
            Assert.Equal("D", pvgLire("SELECT EJ_STATUT FROM EPARGNANTJOURNALIER WHERE EJ_IDEPARGNANTJOURNALIER = 'A3500000001'").Rows[0][0]);
            TontinewebClasse.pvgActivationDesactivationClientTontine("FR", "A35", "A3500000001", "OP1", "10/12/2026", "agent35", "mdp", "AA", "01");
            Assert.Equal("A", pvgLire("SELECT EJ_STATUT FROM EPARGNANTJOURNALIER WHERE EJ_IDEPARGNANTJOURNALIER = 'A3500000001'").Rows[0][0]);
            Assert.Equal("WSB0018", TontinewebClasse.pvgActivationDesactivationClientTontine("FR", "A35", "A3599999999", "OP1", "10/12/2026", "agent35", "mdp", "AA", "01").SL_CODEMESSAGE);
            // A type other than "01" or "02" is refused with MSB0034.
            Assert.Equal("MSB0034", TontinewebClasse.pvgActivationDesactivationClientTontine("FR", "A35", "A3500000001", "OP1", "10/12/2026", "agent35", "mdp", "AA", "09").SL_CODEMESSAGE);
        }
    }
}
