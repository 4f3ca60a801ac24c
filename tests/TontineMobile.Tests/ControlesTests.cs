/*
 * Checks rules that the other services depend on by calling clsTontinewebWSBLL directly with a new
 * clsDonnee. They cover how an error code becomes a message in the caller's language, how a
 * session key is validated against the app version and the account type, and how a device without
 * a licence is refused. Each answer is a list whose first element carries the result, code and
 * message.
 */
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using Xunit;

namespace TontineMobile.Tests
{
    /// <summary>
    /// Regles dont les operations dependent : messages, cle de session, licence
    /// </summary>
    public class ControlesTests : clsBaseTest
    {
        /// <summary>
        /// The language code is matched without regard to case, and an empty or unknown code falls
        /// back to the French text of MSB0003.
        /// </summary>
        [Theory]
        [InlineData("EN", "The login is required.")]
        [InlineData("en", "The login is required.")]
        [InlineData("", "Le login est obligatoire.")]
        [InlineData("XX", "Le login est obligatoire.")]
        public void pvgMobileSystemeException_rend_le_texte_dans_la_langue_ou_en_francais(string LG_CODELANGUE, string SL_MESSAGE)
        {
            var vlpResultat = new clsTontinewebWSBLL().pvgMobileSystemeException(new clsDonnee(), LG_CODELANGUE, "MSB0003", "01");
            Assert.Equal("FALSE", vlpResultat[0].SL_RESULTAT);
            Assert.Equal(SL_MESSAGE, vlpResultat[0].SL_MESSAGE);
        }

        [Fact]
        public void pvgValidationdelaCledeSession_controle_la_version_puis_la_session_du_type_de_compte()
        {
            pvgCreerCompteWeb("client", "mdp", "01", "A01", "", "CL9");
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            clsDonnee clsDonnee = new clsDonnee();
            string SL_CLESESSION = clsTontinewebWSBLL.pvgChargerAPartirDataSet(clsDonnee, "FR", "client", "mdp", "01")[0].SL_CLESESSION;

            // Version 0.9 is refused with WSB0002; with VERSIONAPK the same empty call under type
            // 02 returns TRUE, so that type needs only a current version.
            Assert.Equal("WSB0002", clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, "FR", "", "", "", "0.9", "02")[0].SL_CODEMESSAGE);
            Assert.Equal("TRUE", clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, "FR", "", "", "", VERSIONAPK, "02")[0].SL_RESULTAT);
            Assert.Equal("TRUE", clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, "FR", "client", "mdp", SL_CLESESSION, VERSIONAPK, "01")[0].SL_RESULTAT);
            //Mauvaise cle, ou session d'un client presentee comme celle d'un operateur
            Assert.Equal("WSB0003", clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, "FR", "client", "mdp", "autre", VERSIONAPK, "01")[0].SL_CODEMESSAGE);
            // The real key checked under type 03 instead of 01 is refused like a wrong key, so a
            // key only holds for the account type that received it.
            Assert.Equal("WSB0003", clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, "FR", "client", "mdp", SL_CLESESSION, VERSIONAPK, "03")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgValidationdelaLicence_refuse_un_terminal_inconnu()
        {
            // The MAC address has no licence, and language EN gives the English refusal text.
            var vlpResultat = new clsTontinewebWSBLL().pvgValidationdelaLicence(new clsDonnee(), "EN", "00:11:22:33:44:55", "02");
            Assert.Equal("FALSE", vlpResultat[0].SL_RESULTAT);
            Assert.Equal("This device has no licence.", vlpResultat[0].SL_MESSAGE);
        }
    }
}
