/*
 * Checks the reference lists that feed the app's pick lists. The first two tests call
 * clsTontinewebWSBLL directly. The others open an operator session with pvgSessionOperateur and
 * call the TontinewebClasse entry with login, password mdp, the returned key, VERSIONAPK, language
 * and MAC address. A list answers with its rows, or with an element whose SL_RESULTAT is FALSE and
 * whose code gives the reason. The codes seen here are WSB0001 for no rows, WSB0003 for a bad key
 * and WSB0004 for an unlicensed device. Some lists take a filter such as agency, city, country or
 * saver, and an empty or null filter, or a type 02, widens them.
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
    /// Listes de reference
    /// </summary>
    public class ListesTests : clsBaseTest
    {
        [Fact]
        public void pvgChargerDansDataSetPourComboPieceidentite_apres_la_licence_rend_les_pieces()
        {
            // Called with no session or MAC address; the rows each carry SL_RESULTAT TRUE.
            List<clsPieceidentite> vlpListe = new clsTontinewebWSBLL().pvgChargerDansDataSetPourComboPieceidentite(new clsDonnee(), "FR");
            Assert.Contains(vlpListe, p => p.PI_CODEPIECE == "02" && p.PI_LIBELLE == "Passeport" && p.SL_RESULTAT == "TRUE");
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboMise_apres_la_licence_rend_les_mises_par_valeur()
        {
            // Stakes are ordered by value: 100 comes first and 10000 last.
            List<clsTontinemise> vlpListe = new clsTontinewebWSBLL().pvgChargerDansDataSetPourComboMise(new clsDonnee(), "FR");
            Assert.Equal("100", vlpListe[0].MI_VALEUR);
            Assert.Equal("10000", vlpListe[vlpListe.Count - 1].MI_VALEUR);
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboPieceidentite_sans_licence_repond_le_refus()
        {
            // A valid operator session but a MAC address without licence, so the whole answer is
            // one element with WSB0004.
            string SL_CLESESSION = pvgSessionOperateur("pieces");
            List<clsPieceidentite> vlpListe = new TontinewebClasse().pvgChargerDansDataSetPourComboPieceidentite("10/12/2026", "pieces", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "00:11:22:33:44:55");
            Assert.Single(vlpListe);
            Assert.Equal("WSB0004", vlpListe[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboActivite_avec_une_session_valide()
        {
            string SL_CLESESSION = pvgSessionOperateur("activites");
            List<clsActivite> vlpListe = new TontinewebClasse().pvgChargerDansDataSetPourComboActivite("10/12/2026", "activites", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA:BB");
            Assert.Contains(vlpListe, a => a.AC_CODEACTIVITE == "01" && a.AC_LIBELLE == "Commerce");
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboCommune_de_la_ville_ou_de_toutes()
        {
            string SL_CLESESSION = pvgSessionOperateur("communes");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // City 02 has one commune, Bouaké.
            List<clsCommune> vlpBouake = TontinewebClasse.pvgChargerDansDataSetPourComboCommune("10/12/2026", "02", "communes", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA:BB");
            Assert.Single(vlpBouake);
            Assert.Equal("Bouaké", vlpBouake[0].CO_LIBELLE);
            // A null city returns every commune, 12 in the reference data.
            List<clsCommune> vlpToutes = TontinewebClasse.pvgChargerDansDataSetPourComboCommune("10/12/2026", null, "communes", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA:BB");
            Assert.Equal(12, vlpToutes.Count);
            //Ville sans commune : un element FALSE
            Assert.Equal("WSB0001", TontinewebClasse.pvgChargerDansDataSetPourComboCommune("10/12/2026", "99", "communes", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA:BB")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboActivite_controle_le_remplissage_puis_la_session()
        {
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // An empty version gives MSB0001 even with a key; an empty key with a version gives
            // MSB0005; both filled with the unknown key k gives WSB0003, so the fields are checked
            // before the session.
            Assert.Equal("MSB0001", TontinewebClasse.pvgChargerDansDataSetPourComboActivite("", "l", "m", "k", "", "FR", "AA")[0].SL_CODEMESSAGE);
            Assert.Equal("MSB0005", TontinewebClasse.pvgChargerDansDataSetPourComboActivite("", "l", "m", "", VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
            Assert.Equal("WSB0003", TontinewebClasse.pvgChargerDansDataSetPourComboActivite("", "l", "m", "k", VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
        }
        [Fact]
        public void pvgChargerDansDataSetPourComboCommercial_laisse_de_cote_le_commercial_donne_avec_02()
        {
            // Two sales agents in A01; the list with empty arguments returns both, CM1 then CM2.
            pvgExecuter("INSERT INTO MICCOMMERCIAL (CM_IDCOMMERCIAL, AG_CODEAGENCE, CM_NOMPRENOM) VALUES ('CM1', 'A01', 'ADOU Koffi'), ('CM2', 'A01', 'BAMBA Awa')");
            string SL_CLESESSION = pvgSessionOperateur("commerciaux");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            Assert.Equal(new[] { "CM1", "CM2" }, TontinewebClasse.pvgChargerDansDataSetPourComboCommercial("", "", "", "commerciaux", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA").ConvertAll(c => c.CM_IDCOMMERCIAL));
            // With 02 and CM1, the given agent is left out and only the other one remains.
            List<clsMiccommercial> vlpAutres = TontinewebClasse.pvgChargerDansDataSetPourComboCommercial("", "02", "CM1", "commerciaux", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA");
            Assert.Equal("BAMBA Awa", Assert.Single(vlpAutres).CM_NOMPRENOM);
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboSituationMatrimoniale_rend_les_situations()
        {
            string SL_CLESESSION = pvgSessionOperateur("situations");
            Assert.Contains(new TontinewebClasse().pvgChargerDansDataSetPourComboSituationMatrimoniale("", "situations", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA"), m => m.SM_LIBELLE == "Célibataire");
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboTontineCarteTypeCarnet_rend_les_types()
        {
            string SL_CLESESSION = pvgSessionOperateur("typescarnet");
            Assert.Contains(new TontinewebClasse().pvgChargerDansDataSetPourComboTontineCarteTypeCarnet("", "typescarnet", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA"), t => t.TC_LIBELLE == "Carnet");
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboPays_rend_les_pays_et_leur_indicatif()
        {
            string SL_CLESESSION = pvgSessionOperateur("pays");
            Assert.Contains(new TontinewebClasse().pvgChargerDansDataSetPourComboPays("", "pays", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA"), p => p.PY_CODEPAYS == "CI" && p.PY_CODEPOSTALE == "225");
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboProfession_rend_les_professions()
        {
            string SL_CLESESSION = pvgSessionOperateur("professions");
            Assert.Contains(new TontinewebClasse().pvgChargerDansDataSetPourComboProfession("", "professions", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA"), p => p.PF_LIBELLE == "Commerçant(e)");
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboPeriodicite_rend_les_periodicites()
        {
            string SL_CLESESSION = pvgSessionOperateur("periodicites");
            Assert.Equal("Journalière", new TontinewebClasse().pvgChargerDansDataSetPourComboPeriodicite("", "periodicites", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA")[0].PE_LIBELLE);
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboFormjuridique_rend_les_formes()
        {
            string SL_CLESESSION = pvgSessionOperateur("formes");
            Assert.Contains(new TontinewebClasse().pvgChargerDansDataSetPourComboFormjuridique("", "formes", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA"), f => f.FJ_LIBELLE == "SARL");
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboGuichet_rend_les_guichets_de_l_agence_ouverts_a_l_operateur()
        {
            // Counters of A03 that are unassigned or assigned to OP1 should appear; G3 belongs to
            // OP2 and G4 to another agency.
            pvgExecuter("INSERT INTO GUICHET (GU_CODEGUICHET, AG_CODEAGENCE, GU_LIBELLE, OP_CODEOPERATEUR) VALUES ('G1', 'A03', 'Guichet 1', NULL), ('G2', 'A03', 'Guichet 2', 'OP1'), ('G3', 'A03', 'Guichet 3', 'OP2'), ('G4', 'A04', 'Guichet 4', NULL)");
            string SL_CLESESSION = pvgSessionOperateur("guichets");
            List<clsGuichet> vlpListe = new TontinewebClasse().pvgChargerDansDataSetPourComboGuichet("A03", "", "guichets", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA", "OP1");
            Assert.Equal(new[] { "G1", "G2" }, vlpListe.ConvertAll(g => g.GU_CODEGUICHET));
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboSexe_rend_les_sexes()
        {
            string SL_CLESESSION = pvgSessionOperateur("sexes");
            // Exactly the two codes, F then M.
            Assert.Equal(new[] { "F", "M" }, new TontinewebClasse().pvgChargerDansDataSetPourComboSexe("", "sexes", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA").ConvertAll(x => x.SX_CODESEXE));
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboCartes_rend_les_cartes_de_l_epargnant_ou_toutes_avec_02()
        {
            // Two A05 cards for different savers, with values 500 and 1000.
            pvgExecuter("INSERT INTO TONTINECARTE (CT_IDCARTE, AG_CODEAGENCE, CT_CODECARTE, EJ_IDEPARGNANTJOURNALIER, MI_VALEUR, CT_DATECREATION) VALUES ('CTL1', 'A05', 'L1', 'EJL1', 500, '2026-12-10'), ('CTL2', 'A05', 'L2', 'EJL2', 1000, '2026-12-10')");
            string SL_CLESESSION = pvgSessionOperateur("cartes");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // With 01 the list is filtered to saver EJL2: one card, whose value comes back as the
            // string 1000.
            clsTontineCarte clsTontineCarte = Assert.Single(TontinewebClasse.pvgChargerDansDataSetPourComboCartes("EJL2", "01", "cartes", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA"));
            Assert.Equal("L2", clsTontineCarte.CT_CODECARTE);
            Assert.Equal("1000", clsTontineCarte.MI_VALEUR);
            // With 02 and no saver, the cards of all savers are returned, CTL1 included.
            Assert.Contains(TontinewebClasse.pvgChargerDansDataSetPourComboCartes("", "02", "cartes", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA"), c => c.CT_IDCARTE == "CTL1");
            // A saver without a card gives an element with WSB0001.
            Assert.Equal("WSB0001", TontinewebClasse.pvgChargerDansDataSetPourComboCartes("EJL9", "01", "cartes", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboVille_rend_les_villes_du_pays_ou_toutes()
        {
            string SL_CLESESSION = pvgSessionOperateur("villes");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // Cities of BF sorted by name; an empty country returns the 11 reference cities.
            Assert.Equal(new[] { "Bobo-Dioulasso", "Ouagadougou" }, TontinewebClasse.pvgChargerDansDataSetPourComboVille("", "BF", "villes", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA").ConvertAll(v => v.VL_LIBELLE));
            Assert.Equal(11, TontinewebClasse.pvgChargerDansDataSetPourComboVille("", "", "villes", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA").Count);
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboPointVente_rend_les_points_de_vente_de_l_agence()
        {
            // The doubled quote escapes the apostrophe in the SQL literal, so the name is read
            // back with a single quote.
            pvgExecuter("INSERT INTO POINTVENTE (PV_CODEPOINTVENTE, AG_CODEAGENCE, PV_RAISONSOCIAL) VALUES ('PVA', 'A06', 'Marché d''Adjamé'), ('PVB', 'A07', 'Gare routière')");
            string SL_CLESESSION = pvgSessionOperateur("pointsvente");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            clsMicpointvente clsMicpointvente = Assert.Single(TontinewebClasse.pvgChargerDansDataSetPourComboPointVente("", "A06", "pointsvente", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA"));
            Assert.Equal("Marché d'Adjamé", clsMicpointvente.PV_RAISONSOCIAL);
            // An agency with no point of sale answers FALSE.
            Assert.Equal("FALSE", TontinewebClasse.pvgChargerDansDataSetPourComboPointVente("", "A99", "pointsvente", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA")[0].SL_RESULTAT);
        }
    
        [Fact]
        public void listes_et_lot_comptable_refusent_une_cle_de_session_fausse()
        {
            // Opens a real session for clefausse, but every call below sends the key autre instead
            // of the one returned, and each answers WSB0003.
            pvgSessionOperateur("clefausse");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            Assert.Equal("WSB0003", TontinewebClasse.pvgChargerDansDataSetPourComboCommercial("", "", "", "clefausse", "mdp", "autre", VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
            Assert.Equal("WSB0003", TontinewebClasse.pvgChargerDansDataSetPourComboSituationMatrimoniale("", "clefausse", "mdp", "autre", VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
            Assert.Equal("WSB0003", TontinewebClasse.pvgChargerDansDataSetPourComboTontineCarteTypeCarnet("", "clefausse", "mdp", "autre", VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
            Assert.Equal("WSB0003", TontinewebClasse.pvgChargerDansDataSetPourComboPays("", "clefausse", "mdp", "autre", VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
            Assert.Equal("WSB0003", TontinewebClasse.pvgChargerDansDataSetPourComboProfession("", "clefausse", "mdp", "autre", VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
            Assert.Equal("WSB0003", TontinewebClasse.pvgChargerDansDataSetPourComboPeriodicite("", "clefausse", "mdp", "autre", VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
            Assert.Equal("WSB0003", TontinewebClasse.pvgChargerDansDataSetPourComboFormjuridique("", "clefausse", "mdp", "autre", VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
            Assert.Equal("WSB0003", TontinewebClasse.pvgChargerDansDataSetPourComboGuichet("A03", "", "clefausse", "mdp", "autre", VERSIONAPK, "FR", "AA", "OP1")[0].SL_CODEMESSAGE);
            Assert.Equal("WSB0003", TontinewebClasse.pvgChargerDansDataSet1Billetage("", "A01", "CAISSE", "clefausse", "mdp", "autre", VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
            // The accounting posting is refused on the key as well, here with an empty
            // clsObjetversement.
            Assert.Equal("WSB0003", TontinewebClasse.pvgAjouterComptabilisation(new clsObjetversement(), "10/12/2026", "A01", "clefausse", "mdp", "autre", VERSIONAPK, "FR", "AA").SL_CODEMESSAGE);
        }
    }
}
