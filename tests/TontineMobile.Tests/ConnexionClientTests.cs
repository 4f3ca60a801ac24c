/*
 * Exercises client lookup, login and logout end to end. Each test seeds its own rows, such as a
 * client, a web account or an open work day, through the clsBaseTest helpers. It then calls either
 * the TontinewebClasse entry, which also takes a device MAC address, or clsTontinewebWSBLL
 * directly with a clsDonnee. Results are checked through SL_RESULTAT, SL_CODEMESSAGE and the
 * message fields, and tables are read back with pvgLire. In the login test, successive calls share
 * one clsDonnee, so the connection counter, the stored session key and the SMS outbox build on the
 * earlier steps.
 */
using TontineMobile.BOJ;
using TontineMobile.WCF;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using Xunit;

namespace TontineMobile.Tests
{
    /// <summary>
    /// Verification du client, connexion, deconnexion
    /// </summary>
    public class ConnexionClientTests : clsBaseTest
    {
        [Fact]
        public void pvgVerificationClient_trouve_le_client_de_l_agence_par_son_code_formate()
        {
            // Seeds a client of agency A01 and operator OP1 whose stored code has eight digits,
            // 00000042, so looking it up by "42" only succeeds if the code is padded with zeros to
            // that width.
            pvgExecuter("INSERT INTO MICCLIENT (CL_IDCLIENT, AG_CODEAGENCE, CL_CODECLIENT, CL_NOMCLIENT, OP_CODEOPERATEUR, CL_TYPECLIENT) VALUES ('VC1', 'A01', '00000042', 'KOUASSI', 'OP1', '02')");

            clsClient clsClient = new TontinewebClasse().pvgVerificationClient("10/12/2026", "A01", "42", "OP1", "FR", "login", "mdp", "02", "AA:BB");
            Assert.Equal("TRUE", clsClient.SL_RESULTAT);
            Assert.Equal("VC1", clsClient.CL_IDCLIENT);
            Assert.Equal("KOUASSI", clsClient.CL_NOMCLIENT);

            //Un autre operateur ne voit pas ce client
            clsClient = new TontinewebClasse().pvgVerificationClient("10/12/2026", "A01", "42", "OP2", "FR", "login", "mdp", "02", "AA:BB");
            // Same agency and code but operator OP2: the lookup also matches the operator, so it
            // answers FALSE with the not-found text instead of returning VC1.
            Assert.Equal("FALSE", clsClient.SL_RESULTAT);
            Assert.Equal("Client introuvable.", clsClient.SL_MESSAGE);
            //Un code client qui n'est pas un nombre n'est pas trouve
            Assert.Equal("WSB0009", new TontinewebClasse().pvgVerificationClient("10/12/2026", "A01", "4X", "OP1", "FR", "login", "mdp", "02", "AA:BB").SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgUserLogin_sans_licence_repond_le_refus_de_la_licence()
        {
            // A type 01 account in A01; the login goes through the service entry with a MAC
            // address expected to have no licence, so the answer is the licence refusal WSB0004.
            pvgCreerCompteWeb("refus", "mdp", "01", "A01", "", "CL1");
            clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new TontinewebClasse().pvgUserLogin("refus", "mdp", VERSIONAPK, "01", "FR", "00:11:22:33:44:55");
            Assert.Equal("FALSE", clsMiccomptewebUserLogin.SL_RESULTAT);
            Assert.Equal("WSB0004", clsMiccomptewebUserLogin.SL_CODEMESSAGE);
            // The refused login leaves the account untouched: its connection counter is still 0.
            Assert.Equal("0", pvgLire("SELECT CW_NOMBRECONNECTION FROM MICCOMPTEWEB WHERE SL_LOGIN = 'refus'").Rows[0][0].ToString());
        }

        [Fact]
        public void pvgUserLogin_apres_la_licence_ouvre_une_session_et_compte_les_connexions()
        {
            pvgCreerCompteWeb("connexion", "mdp", "01", "A02", "", "CL2");
            // The open work day (statut O) of A02 is the date the login reports back as
            // JT_DATEJOURNEETRAVAIL.
            pvgExecuter("INSERT INTO JOURNEETRAVAIL (AG_CODEAGENCE, JT_DATEJOURNEETRAVAIL, JT_STATUT) VALUES ('A02', '2026-12-09', 'O')");
            clsDonnee clsDonnee = new clsDonnee();
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

            // Two logins in a row on one clsDonnee through the business layer, which takes no MAC
            // address; the second result is compared with the first.
            clsMiccomptewebUserLogin vlpPremiere = clsTontinewebWSBLL.pvgChargerAPartirDataSet(clsDonnee, "FR", "connexion", "mdp", "01")[0];
            clsMiccomptewebUserLogin vlpSeconde = clsTontinewebWSBLL.pvgChargerAPartirDataSet(clsDonnee, "FR", "connexion", "mdp", "01")[0];
            Assert.Equal("TRUE", vlpSeconde.SL_RESULTAT);
            Assert.Equal(0, vlpPremiere.SL_NOMBRECONNECTION);
            // The first login reports 0 and the second 1, so the counter grows by one with each
            // successful login.
            Assert.Equal(1, vlpSeconde.SL_NOMBRECONNECTION);
            Assert.Equal("2026-12-09", vlpSeconde.JT_DATEJOURNEETRAVAIL);
            Assert.Contains("connexion", vlpSeconde.SL_MESSAGECLIENT);
            //La nouvelle cle remplace la precedente
            Assert.Equal(vlpSeconde.SL_CLESESSION, pvgLire("SELECT SL_CLESESSION FROM MICCOMPTEWEB WHERE SL_LOGIN = 'connexion'").Rows[0][0]);
            // Each login issues a new key, and the account keeps only the latest one.
            Assert.NotEqual(vlpPremiere.SL_CLESESSION, vlpSeconde.SL_CLESESSION);

            //Notification de la connexion par SMS
            clsParams clsParams = new clsSmsoutWSBLL().pvgTraitementSmsSimple(clsDonnee, vlpSeconde.AG_CODEAGENCE, vlpSeconde.CL_TELEPHONE, vlpSeconde.SL_MESSAGECLIENT, System.DateTime.Parse(vlpSeconde.JT_DATEJOURNEETRAVAIL), "0", vlpSeconde.SL_LIBELLE1, vlpSeconde.SL_LIBELLE2);
            Assert.Equal("TRUE", clsParams.SL_RESULTAT);
            // @P0 is bound to the phone number; the A02 outbox row must hold the login message
            // unchanged.
            Assert.Equal(vlpSeconde.SL_MESSAGECLIENT, pvgLire("SELECT SM_MESSAGE FROM SMSOUT WHERE SM_TELEPHONE = @P0 AND AG_CODEAGENCE = 'A02'", vlpSeconde.CL_TELEPHONE).Rows[0][0]);
        }

        [Fact]
        public void pvgChargerAPartirDataSet_refuse_un_mauvais_mot_de_passe_ou_un_autre_type_d_operateur()
        {
            pvgCreerCompteWeb("typage", "mdp", "01", "A01", "", "CL3");
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            // A wrong password, or the right password with type 04 on a type 01 account, both give
            // WSB0006, so the account type is part of the credential match.
            Assert.Equal("WSB0006", clsTontinewebWSBLL.pvgChargerAPartirDataSet(new clsDonnee(), "FR", "typage", "faux", "01")[0].SL_CODEMESSAGE);
            Assert.Equal("WSB0006", clsTontinewebWSBLL.pvgChargerAPartirDataSet(new clsDonnee(), "FR", "typage", "mdp", "04")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgUserLoginDeconnection_ferme_la_session_ouverte_a_la_connexion()
        {
            // Opens a connected type 04 session and keeps its key so it can be tried again after
            // the logout.
            string SL_CLESESSION = pvgOuvrirSession("deconnexion", "04", "A01", "OP9", "");

            clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new TontinewebClasse().pvgUserLoginDeconnection("10/12/2026", "deconnexion", "mdp", "04", "FR", "AA:BB");
            Assert.Equal("TRUE", clsMiccomptewebUserLogin.SL_RESULTAT);
            Assert.Equal("N", pvgLire("SELECT CW_CONNECTE FROM MICCOMPTEWEB WHERE SL_LOGIN = 'deconnexion'").Rows[0][0]);
            //La cle de cette session n'est plus acceptee
            Assert.Equal("FALSE", new clsTontinewebWSBLL().pvgValidationdelaCledeSession(new clsDonnee(), "FR", "deconnexion", "mdp", SL_CLESESSION, VERSIONAPK, "03")[0].SL_RESULTAT);
        }

        [Fact]
        public void pvgUserLoginDeconnection_controle_le_remplissage_avant_la_base()
        {
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // These cases need no account: an empty language gives MSB0255 and an empty login
            // gives the required-login text, and only the unknown login reaches the lookup, which
            // answers WSB0006.
            Assert.Equal("MSB0255", TontinewebClasse.pvgUserLoginDeconnection("", "x", "y", "04", "", "AA").SL_CODEMESSAGE);
            Assert.Equal("Le login est obligatoire.", TontinewebClasse.pvgUserLoginDeconnection("", "", "y", "04", "FR", "AA").SL_MESSAGE);
            Assert.Equal("WSB0006", TontinewebClasse.pvgUserLoginDeconnection("", "inconnu", "y", "04", "FR", "AA").SL_CODEMESSAGE);
        }
    }
}
