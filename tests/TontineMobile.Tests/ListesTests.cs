using System.Collections.Generic;
using TontineMobile.BOJ;
using TontineMobile.WCF;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using Xunit;

namespace TontineMobile.Tests
{
    /// <summary>
    /// Listes de ServiceTontine.cs
    /// </summary>
    public class ListesTests : clsBaseTest
    {
        //Session d'un operateur ouverte comme a la connexion; rend la cle
        private static string pvpSessionOperateur(string SL_LOGIN)
        {
            pvgCreerCompteWeb(SL_LOGIN, "mdp", "04", "A01", "OP1", "");
            return new clsTontinewebWSBLL().pvgChargerAPartirDataSet(new clsDonnee(), "FR", SL_LOGIN, "mdp", "04")[0].SL_CLESESSION;
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboPieceidentite_apres_la_licence_rend_les_pieces()
        {
            List<clsPieceidentite> vlpListe = new clsTontinewebWSBLL().pvgChargerDansDataSetPourComboPieceidentite(new clsDonnee(), "FR");
            Assert.Contains(vlpListe, p => p.PI_CODEPIECE == "02" && p.PI_LIBELLE == "Passeport" && p.SL_RESULTAT == "TRUE");
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboMise_apres_la_licence_rend_les_mises_par_valeur()
        {
            List<clsTontinemise> vlpListe = new clsTontinewebWSBLL().pvgChargerDansDataSetPourComboMise(new clsDonnee(), "FR");
            Assert.Equal("100", vlpListe[0].MI_VALEUR);
            Assert.Equal("10000", vlpListe[vlpListe.Count - 1].MI_VALEUR);
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboPieceidentite_sans_licence_repond_le_refus()
        {
            string SL_CLESESSION = pvpSessionOperateur("pieces");
            List<clsPieceidentite> vlpListe = new TontinewebClasse().pvgChargerDansDataSetPourComboPieceidentite("10/12/2026", "pieces", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "00:11:22:33:44:55");
            Assert.Single(vlpListe);
            Assert.Equal("WSB0004", vlpListe[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboActivite_avec_une_session_valide()
        {
            string SL_CLESESSION = pvpSessionOperateur("activites");
            List<clsActivite> vlpListe = new TontinewebClasse().pvgChargerDansDataSetPourComboActivite("10/12/2026", "activites", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA:BB");
            Assert.Contains(vlpListe, a => a.AC_CODEACTIVITE == "01" && a.AC_LIBELLE == "Commerce");
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboCommune_de_la_ville_ou_de_toutes()
        {
            string SL_CLESESSION = pvpSessionOperateur("communes");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            List<clsCommune> vlpBouake = TontinewebClasse.pvgChargerDansDataSetPourComboCommune("10/12/2026", "02", "communes", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA:BB");
            Assert.Single(vlpBouake);
            Assert.Equal("Bouaké", vlpBouake[0].CO_LIBELLE);
            List<clsCommune> vlpToutes = TontinewebClasse.pvgChargerDansDataSetPourComboCommune("10/12/2026", null, "communes", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA:BB");
            Assert.Equal(12, vlpToutes.Count);
            //Ville sans commune : un element FALSE
            Assert.Equal("WSB0001", TontinewebClasse.pvgChargerDansDataSetPourComboCommune("10/12/2026", "99", "communes", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA:BB")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgChargerDansDataSetPourComboActivite_controle_le_remplissage_puis_la_session()
        {
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            Assert.Equal("MSB0001", TontinewebClasse.pvgChargerDansDataSetPourComboActivite("", "l", "m", "k", "", "FR", "AA")[0].SL_CODEMESSAGE);
            Assert.Equal("MSB0005", TontinewebClasse.pvgChargerDansDataSetPourComboActivite("", "l", "m", "", VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
            Assert.Equal("WSB0003", TontinewebClasse.pvgChargerDansDataSetPourComboActivite("", "l", "m", "k", VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
        }
    }
}
