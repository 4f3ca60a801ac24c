/*
 * Exercises operator phone registration and lookup, password recovery and change, deposit posting
 * with its client SMS, and one-time tokens, using rows seeded through the base-class helpers. Two
 * entry layers are called: TontinewebClasse methods, which also take version, language and device
 * address and can refuse with WSB0004, and clsTontinewebWSBLL methods given a fresh clsDonnee.
 * Side effects are checked by reading tables back with pvgLire: SMSOUT for queued messages,
 * MICCOMPTEWEB for passwords, MOUVEMENTCOMPTABLE for posted lines and TELEPHONEOPERATEUR for
 * registrations. Some tests chain calls: a recovery request yields the code, date and time that
 * the new-password call must echo, and a token returned by one call is consumed by later calls.
 */
using System;
using System.Collections.Generic;
using TontineMobile.BOJ;
using TontineMobile.WCF;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using Xunit;

namespace TontineMobile.Tests
{
    /// <summary>
    /// Comptes et terminaux : mots de passe, telephones des operateurs, operations SMS, jetons
    /// </summary>
    public class ComptesTests : clsBaseTest
    {
        [Fact]
        public void pvgTelephoneoperateurCreationcpte_enregistre_le_telephone_de_l_operateur_et_lui_envoie_son_code()
        {
            // Operator OPT of agency A05 on point of sale PV5 owns the eight-digit phone used
            // below.
            pvgExecuter("INSERT INTO OPERATEUR (OP_CODEOPERATEUR, AG_CODEAGENCE, PV_CODEPOINTVENTE, OP_TELEPHONE) VALUES ('OPT', 'A05', 'PV5', '07080910')");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // Registers device AA:05 with code 4321 for phone 07080910; the operator code OPX
            // passed in is not the one expected back.
            clsTelephoneoperateur clsTelephoneoperateur = TontinewebClasse.pvgTelephoneoperateurCreationcpte("10/12/2026", "A05", "AA:05", "4321", "07080910", "OPX", "01", "", "", "", VERSIONAPK, "FR");
            Assert.Equal("TRUE", clsTelephoneoperateur.SL_RESULTAT);
            Assert.Equal("TRUE", clsTelephoneoperateur.SL_RESULTATAPI);
            //L'operateur est celui de l'agence qui a ce telephone; le numero a 8 chiffres recoit l'indicatif
            Assert.Equal("OPT", clsTelephoneoperateur.OP_CODEOPERATEUR);
            Assert.Equal("PV5", clsTelephoneoperateur.PV_CODEPOINTVENTE);
            // The eight-digit number is stored as 0022507080910 in SMSOUT, and the queued message
            // must contain the code 4321 given at registration.
            Assert.Contains("4321", pvgLire("SELECT SM_MESSAGE FROM SMSOUT WHERE SM_TELEPHONE = '0022507080910'").Rows[0][0].ToString());

            // Mode 02 finds the registration from the device address alone.
            Assert.Equal("OPT", TontinewebClasse.pvgTelephoneoperateur("", "A05", "AA:05", "", "02", "", "", "", VERSIONAPK, "FR").OP_CODEOPERATEUR);
            // Mode 01 finds it from code 4321 alone and returns the registered device address.
            Assert.Equal("AA:05", TontinewebClasse.pvgTelephoneoperateur("", "A05", "", "4321", "01", "", "", "", VERSIONAPK, "FR").OS_MACADRESSE);
        }

        [Fact]
        public void pvgTelephoneoperateur_refuse_un_telephone_inconnu_ou_d_une_autre_agence()
        {
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // Registers device AA:06 in A06 with no code and English as the language; the SMS text
            // is checked at the end of the test.
            TontinewebClasse.pvgTelephoneoperateurCreationcpte("", "A06", "AA:06", "", "0102030406", "", "01", "", "", "", VERSIONAPK, "EN");
            // An unknown device, the right device under another agency, and a wrong code all get
            // WSB0016.
            Assert.Equal("WSB0016", TontinewebClasse.pvgTelephoneoperateur("", "A06", "FF:FF", "", "02", "", "", "", VERSIONAPK, "FR").SL_CODEMESSAGE);
            Assert.Equal("WSB0016", TontinewebClasse.pvgTelephoneoperateur("", "A07", "AA:06", "", "02", "", "", "", VERSIONAPK, "FR").SL_CODEMESSAGE);
            Assert.Equal("WSB0016", TontinewebClasse.pvgTelephoneoperateur("", "A06", "", "000000", "01", "", "", "", VERSIONAPK, "FR").SL_CODEMESSAGE);
            //Sans code donne, un code est tire et envoye (anglais)
            Assert.StartsWith("Your phone is registered for branch A06.", pvgLire("SELECT SM_MESSAGE FROM SMSOUT WHERE SM_TELEPHONE = '0102030406'").Rows[0][0].ToString());
        }

        [Theory]
        [InlineData("01 02 03 04", "MSB0011")]
        [InlineData("01-02-03-04", "MSB0012")]
        [InlineData("", "MSB0240")]
        public void pvgTelephoneoperateurCreationcpte_refuse_un_numero_mal_forme(string OS_TELEPHONE, string SL_CODEMESSAGE)
        {
            // A number with spaces gets MSB0011, one with dashes MSB0012, and an empty one
            // MSB0240.
            Assert.Equal(SL_CODEMESSAGE, new TontinewebClasse().pvgTelephoneoperateurCreationcpte("", "A05", "AA:99", "", OS_TELEPHONE, "", "01", "", "", "", VERSIONAPK, "FR").SL_CODEMESSAGE);
            // None of the rejected numbers may leave a registration row for AA:99.
            Assert.Equal(0, pvgLire("SELECT * FROM TELEPHONEOPERATEUR WHERE OS_MACADRESSE = 'AA:99'").Rows.Count);
        }

        [Fact]
        public void pvgUserForgotPassword_apres_la_licence_envoie_un_code_qui_fixe_le_nouveau_mot_de_passe()
        {
            // Client OUB with code 00000777 owns web account oubli, whose phone is set directly so
            // that the recovery request can find it.
            pvgExecuter("INSERT INTO MICCLIENT (CL_IDCLIENT, AG_CODEAGENCE, CL_CODECLIENT) VALUES ('OUB', 'A01', '00000777')");
            pvgCreerCompteWeb("oubli", "ancien", "01", "A01", "", "OUB");
            pvgExecuter("UPDATE MICCOMPTEWEB SET CL_TELEPHONE = '0707070707' WHERE SL_LOGIN = 'oubli'");
            clsDonnee clsDonnee = new clsDonnee();
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

            //Client obligatoire ("03") : le code client doit correspondre
            Assert.Equal("WSB0011", clsTontinewebWSBLL.pvgSelectDataSetUserForgotPassword(clsDonnee, "FR", "0707070707", "00000001", "03")[0].SL_CODEMESSAGE);
            // With the matching client code, the answer carries the validation code in
            // SL_LIBELLE2, and the client message contains it.
            clsMiccomptewebmotpasseoublie vlpDemande = clsTontinewebWSBLL.pvgSelectDataSetUserForgotPassword(clsDonnee, "FR", "0707070707", "00000777", "03")[0];
            Assert.Equal("TRUE", vlpDemande.SL_RESULTAT);
            string RP_CODEVALIDATION = vlpDemande.SL_LIBELLE2;
            Assert.Contains(RP_CODEVALIDATION, vlpDemande.SL_MESSAGECLIENT);

            //Mauvais code, puis le bon; le code ne sert qu'une fois
            Assert.Equal("WSB0012", clsTontinewebWSBLL.pvgUserNewPassword(clsDonnee, "FR", "nouveau", "x" + RP_CODEVALIDATION, vlpDemande.RP_DATE, vlpDemande.RP_HEURE, "01")[0].SL_CODEMESSAGE);
            // The right code, given with the RP_DATE and RP_HEURE of the request, stores the new
            // password and returns the account's login.
            clsMiccomptewebUserNewPassword vlpNouveau = clsTontinewebWSBLL.pvgUserNewPassword(clsDonnee, "FR", "nouveau", RP_CODEVALIDATION, vlpDemande.RP_DATE, vlpDemande.RP_HEURE, "01")[0];
            Assert.Equal("TRUE", vlpNouveau.SL_RESULTAT);
            Assert.Equal("oubli", vlpNouveau.SL_LOGIN);
            Assert.Equal("nouveau", pvgLire("SELECT SL_MOTPASSE FROM MICCOMPTEWEB WHERE SL_LOGIN = 'oubli'").Rows[0][0]);
            // Reusing the same code fails with WSB0012.
            Assert.Equal("WSB0012", clsTontinewebWSBLL.pvgUserNewPassword(clsDonnee, "FR", "autre", RP_CODEVALIDATION, vlpDemande.RP_DATE, vlpDemande.RP_HEURE, "01")[0].SL_CODEMESSAGE);
            //La date rendue, jour en tete, sert aussi sur un serveur dont la culture met le mois en tete
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            // A fresh request under en-US; its RP_DATE must still be read correctly by the
            // new-password call.
            vlpDemande = clsTontinewebWSBLL.pvgSelectDataSetUserForgotPassword(clsDonnee, "FR", "0707070707", "00000777", "03")[0];
            Assert.Equal("TRUE", clsTontinewebWSBLL.pvgUserNewPassword(clsDonnee, "FR", "autre", vlpDemande.SL_LIBELLE2, vlpDemande.RP_DATE, vlpDemande.RP_HEURE, "01")[0].SL_RESULTAT);
        }

        [Fact]
        public void pvgUserNewPassword_refuse_la_generation_de_licence_et_sans_licence()
        {
            // Type 02 on the business layer is refused with WSB0013.
            Assert.Equal("WSB0013", new clsTontinewebWSBLL().pvgUserNewPassword(new clsDonnee(), "FR", "mdp", "123456", "10/12/2026", "10:00", "02")[0].SL_CODEMESSAGE);
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // The same type 02 through TontinewebClasse is answered with WSB0004.
            Assert.Equal("WSB0004", TontinewebClasse.pvgUserNewPassword("", "mdp", "123456", "10/12/2026", "10:00", VERSIONAPK, "FR", "AA:BB", "02").SL_CODEMESSAGE);
            // Under type 01, a date that cannot be parsed gets MSB0015.
            Assert.Equal("MSB0015", TontinewebClasse.pvgUserNewPassword("", "mdp", "123456", "2026-13-45", "10:00", VERSIONAPK, "FR", "AA:BB", "01").SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgUserUpdatePassword_apres_la_licence_change_login_et_mot_de_passe_si_les_anciens_correspondent()
        {
            // Two operator accounts of type 04 and one client account of type 02, all with known
            // passwords.
            pvgCreerCompteWeb("agent", "mdp", "04", "A01", "OPU", "");
            pvgCreerCompteWeb("pris", "mdp", "04", "A01", "OPV", "");
            pvgCreerCompteWeb("client", "mdpc", "02", "A01", "", "CLU");
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            clsDonnee clsDonnee = new clsDonnee();

            // A wrong old password gets WSB0014.
            Assert.Equal("WSB0014", clsTontinewebWSBLL.pvgUserUpdatePassword(clsDonnee, "FR", "faux", "agent", "neuf", "agent2")[0].SL_CODEMESSAGE);
            // Renaming to a login already taken (pris) gets WSB0015.
            Assert.Equal("WSB0015", clsTontinewebWSBLL.pvgUserUpdatePassword(clsDonnee, "FR", "mdp", "agent", "neuf", "pris")[0].SL_CODEMESSAGE);
            // With the right old password and a free login, both the login and the password
            // change.
            Assert.Equal("TRUE", clsTontinewebWSBLL.pvgUserUpdatePassword(clsDonnee, "FR", "mdp", "agent", "neuf", "agent2")[0].SL_RESULTAT);
            Assert.Equal("neuf", pvgLire("SELECT SL_MOTPASSE FROM MICCOMPTEWEB WHERE SL_LOGIN = 'agent2'").Rows[0][0]);

            //Un compte client ne change que par la variante client
            Assert.Equal("WSB0014", clsTontinewebWSBLL.pvgUserUpdatePassword(clsDonnee, "FR", "mdpc", "client", "n", "client2")[0].SL_CODEMESSAGE);
            Assert.Equal("TRUE", clsTontinewebWSBLL.pvgUserUpdatePasswordClient(clsDonnee, "FR", "mdpc", "client", "n", "client2")[0].SL_RESULTAT);
        }

        [Fact]
        public void pvgSMSTraitement_apres_la_licence_passe_la_piece_de_depot_et_prepare_le_SMS()
        {
            // Client C08 with a phone, account 251000001 and operator OP8 on PV8, all in agency
            // A08.
            pvgExecuter("INSERT INTO MICCLIENT (CL_IDCLIENT, AG_CODEAGENCE, CL_CODECLIENT, CL_TELEPHONE) VALUES ('SMS1', 'A08', 'C08', '0505050505')");
            pvgExecuter("INSERT INTO MICCOMPTE (CO_CODECOMPTE, AG_CODEAGENCE, CL_IDCLIENT) VALUES ('251000001', 'A08', 'SMS1')");
            pvgExecuter("INSERT INTO OPERATEUR (OP_CODEOPERATEUR, AG_CODEAGENCE, PV_CODEPOINTVENTE) VALUES ('OP8', 'A08', 'PV8')");
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            clsDonnee clsDonnee = new clsDonnee();

            // Operation 15 posts a deposit of 5000 for client C08 with reference R1; as the first
            // piece in A08 it gets number 1.
            clsMiccomptewebmotpasseoublie vlpDepot = clsTontinewebWSBLL.pvgSMSTraitement(clsDonnee, "FR", "A08", "15", "C08", "10/12/2026", "5000", "", "R1", "", "", "", "KONE", "OP8", "")[0];
            Assert.Equal("TRUE", vlpDepot.SL_RESULTAT);
            Assert.Equal("1", vlpDepot.ENVOISMS);
            Assert.Equal("0505050505", vlpDepot.CL_TELEPHONE);
            Assert.Equal("PV8", vlpDepot.PV_CODEPOINTVENTE);
            Assert.Equal("Dépôt de 5000 sur votre compte 251000001 le 10/12/2026. Pièce n° 1.", vlpDepot.SL_MESSAGECLIENT);
            // The two lines of piece 1, read back in sequence order.
            var vlpMouvements = pvgLire("SELECT CO_CODECOMPTE, OP_CODEOPERATEUR, MC_SENS, MC_MONTANT, MC_DATEPIECE FROM MOUVEMENTCOMPTABLE WHERE AG_CODEAGENCE = 'A08' AND MC_NUMPIECE = '1' ORDER BY MC_NUMSEQUENCE");
            // The first line credits the client account with 5000; the piece date is stored in ISO
            // year-month-day form.
            Assert.Equal("251000001|C|5000|2026-12-10", string.Join("|", vlpMouvements.Rows[0]["CO_CODECOMPTE"], vlpMouvements.Rows[0]["MC_SENS"], vlpMouvements.Rows[0]["MC_MONTANT"], vlpMouvements.Rows[0]["MC_DATEPIECE"]));
            // The second line is the debit counterpart.
            Assert.Equal("D", vlpMouvements.Rows[1]["MC_SENS"]);

            //Passation au guichet : sans client ni SMS, la contrepartie va a l'operateur guichet; piece suivante
            clsMiccomptewebmotpasseoublie vlpPassation = clsTontinewebWSBLL.pvgSMSTraitement(clsDonnee, "FR", "A08", "20", "", "10/12/2026", "7000", "", "", "", "", "", "KONE", "OP8", "OPG")[0];
            // With no client there is no SMS to send, so ENVOISMS is 0.
            Assert.Equal("0", vlpPassation.ENVOISMS);
            // The next piece in the same agency takes number 2.
            Assert.Equal("2", vlpPassation.MC_NUMPIECE);
            Assert.Equal("OPG", pvgLire("SELECT OP_CODEOPERATEUR FROM MOUVEMENTCOMPTABLE WHERE AG_CODEAGENCE = 'A08' AND MC_NUMPIECE = '2' AND MC_NUMSEQUENCE = 2").Rows[0][0]);

            // An unknown client code gets WSB0009.
            Assert.Equal("WSB0009", clsTontinewebWSBLL.pvgSMSTraitement(clsDonnee, "FR", "A08", "16", "INCONNU", "10/12/2026", "10", "", "", "", "", "", "KONE", "OP8", "")[0].SL_CODEMESSAGE);
            // An unknown operation code 99 gets MSB0034.
            Assert.Equal("MSB0034", clsTontinewebWSBLL.pvgSMSTraitement(clsDonnee, "FR", "A08", "99", "C08", "10/12/2026", "10", "", "", "", "", "", "KONE", "OP8", "")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgSMSTraitement_refuse_une_journee_non_ouverte_puis_la_licence()
        {
            // Session for OP9 in A09, with one open and one closed working day.
            string SL_CLESESSION = pvgOuvrirSession("caissier", "04", "A09", "OP9", "");
            pvgExecuter("INSERT INTO JOURNEETRAVAIL (AG_CODEAGENCE, JT_DATEJOURNEETRAVAIL, JT_STATUT) VALUES ('A09', '2026-12-10', 'O'), ('A09', '2026-12-09', 'F')");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();

            // A date on the closed day gets GNE0076.
            Assert.Equal("GNE0076", TontinewebClasse.pvgSMSTraitement("09/12/2026", "A09", "15", "C09", "100", "", "", "0101", "", "", "KONE", "OP9", "", "caissier", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA:09").SL_CODEMESSAGE);
            // An amount holding the letter O instead of zero gets MSB0060.
            Assert.Equal("MSB0060", TontinewebClasse.pvgSMSTraitement("10/12/2026", "A09", "15", "C09", "10O", "", "", "0101", "", "", "KONE", "OP9", "", "caissier", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA:09").SL_CODEMESSAGE);
            // Input that passes these checks is still refused with WSB0004.
            Assert.Equal("WSB0004", TontinewebClasse.pvgSMSTraitement("10/12/2026", "A09", "15", "C09", "100", "", "", "0101", "", "", "KONE", "OP9", "", "caissier", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA:09").SL_CODEMESSAGE);
            // None of the three calls may post accounting lines for A09.
            Assert.Equal(0, pvgLire("SELECT * FROM MOUVEMENTCOMPTABLE WHERE AG_CODEAGENCE = 'A09'").Rows.Count);
        }

        [Fact]
        public void pvgDemandeToken_apres_la_licence_emet_un_jeton_a_usage_unique()
        {
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            clsDonnee clsDonnee = new clsDonnee();
            // Mode 0 with an empty token requests a new token for saver EJ1 and operation type 03.
            string vlpPremier = clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, "A01", "", "03", "EJ1", "0").TK_TOKEN;
            clsHttoken vlpSecond = clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, "A01", "", "03", "EJ1", "0");
            Assert.Equal("TRUE", vlpSecond.SL_RESULTAT);
            // The token is six characters long.
            Assert.Equal(6, vlpSecond.TK_TOKEN.Length);

            //Le nouveau jeton annule le precedent; il ne vaut que pour son epargnant et son type d'operation, une fois
            if (vlpPremier != vlpSecond.TK_TOKEN)
                Assert.Equal("WSB0017", clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, "A01", vlpPremier, "03", "EJ1", "2").SL_CODEMESSAGE);
            // Another operation type is refused with FALSE.
            Assert.Equal("FALSE", clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, "A01", vlpSecond.TK_TOKEN, "01", "EJ1", "2").SL_RESULTAT);
            // Another saver is refused with FALSE.
            Assert.Equal("FALSE", clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, "A01", vlpSecond.TK_TOKEN, "03", "EJ2", "2").SL_RESULTAT);
            // Mode 2 with the matching saver and type accepts the token.
            Assert.Equal("TRUE", clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, "A01", vlpSecond.TK_TOKEN, "03", "EJ1", "2").SL_RESULTAT);
            // A second use of the same token gets WSB0017.
            Assert.Equal("WSB0017", clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, "A01", vlpSecond.TK_TOKEN, "03", "EJ1", "2").SL_CODEMESSAGE);
        }
    }
}
