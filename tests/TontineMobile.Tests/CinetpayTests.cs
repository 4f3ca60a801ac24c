/*
 * Starts a Python script as a child process once for the CinetpayTests class through the xUnit
 * class fixture, with a fixed key, password and balance of 10000, and tests the CinetPay calls
 * against it. Tokens come from the fixture's key and password, contacts must be added before
 * transfers to them, and transfers draw down the shared balance. The same class also covers the
 * refusal of the mobile entry points, the mobile banking subscription, versements kept pending
 * until their token is validated, an accounting batch under a bordereau, and an image saved and
 * read back. The fixture is shared by the whole class, so the balance used by one test stays used
 * for the others.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using TontineMobile.BOJ;
using TontineMobile.WCF;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using Xunit;

namespace TontineMobile.Tests
{
    /// <summary>
    /// Remplacant de CinetPay (stubs/cinetpay.py) demarre pour les tests, sur le port de URLCINETPAY du App.config des tests
    /// </summary>
    public class clsRemplacantCinetpay : IDisposable
    {
        /// <summary>
        /// These credentials are given to the process on its command line and reused by pvpJeton,
        /// so the two must stay equal.
        /// </summary>
        public const string APIKEY = "CLE-TEST";
        public const string PASSWORD = "MDP-TEST";
        private readonly Process _Processus;

        public clsRemplacantCinetpay()
        {
            // The walk climbs from the test binaries folder to the first parent that holds
            // stubs/cinetpay.py. TrimEnd('/') makes GetDirectoryName drop one whole folder rather
            // than only a trailing slash. If no parent holds the script, GetDirectoryName finally
            // returns null and Path.Combine throws.
            string vlpDossier = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(vlpDossier, "stubs", "cinetpay.py"))) vlpDossier = Path.GetDirectoryName(vlpDossier.TrimEnd('/'));
            _Processus = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(vlpDossier, "stubs", "cinetpay.py") + "\" --port 8744 --apikey " + APIKEY + " --password " + PASSWORD + " --solde 10000")
                { UseShellExecute = false, RedirectStandardOutput = true });
            // This blocks until the process writes its first line of output, so the constructor
            // returns, and the tests start, only after that.
            _Processus.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            // xUnit disposes a class fixture after all tests of the class have run, so the process
            // lives for the whole class.
            _Processus.Kill();
        }
    }

    /// <summary>
    /// CinetPay, versements mobiles, banque mobile, operations en attente, lot comptable, images
    /// </summary>
    public class CinetpayTests : clsBaseTest, IClassFixture<clsRemplacantCinetpay>
    {
        private static clsDataToken pvpJeton()
        {
            // The token is taken from the first element of the list, so the call throws if the key
            // and password are not those given to the process.
            return new TontinewebClasse().pvgDemendetoken(new clsCinetpaytoken { Apikey = clsRemplacantCinetpay.APIKEY, Password = clsRemplacantCinetpay.PASSWORD })[0].data;
        }

        [Fact]
        public void pvgDemendetoken_rend_un_jeton_pour_la_bonne_cle_et_rien_pour_une_autre()
        {
            // A granted token is 32 characters long.
            Assert.Equal(32, pvpJeton().token.Length);
            // An unknown key gives an empty list rather than an error entry.
            Assert.Empty(new TontinewebClasse().pvgDemendetoken(new clsCinetpaytoken { Apikey = "AUTRE", Password = clsRemplacantCinetpay.PASSWORD }));
        }

        [Fact]
        public void pvgAddContact_puis_pvgAddTransfert_envoient_au_contact_dans_la_limite_du_solde()
        {
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            clsDataToken clsDataToken = pvpJeton();
            // The contact must exist before any transfer to its number.
            Assert.Equal("OPERATION_SUCCES", TontinewebClasse.pvgAddContact(new List<clsCinetpayContact> { new clsCinetpayContact { prefix = "225", phone = "0700000060", name = "KONE", surname = "Awa", email = "" } }, clsDataToken)[0].message);
            List<clsCinetpayMoneyContac> vlpTransfert = new List<clsCinetpayMoneyContac> { new clsCinetpayMoneyContac { prefix = "225", phone = "0700000060", amount = "6000", client_transaction_id = "T60", notify_url = "" } };
            // 6000 is taken from the balance of 10000, leaving 4000.
            Assert.Equal("OPERATION_SUCCES", TontinewebClasse.pvgAddTransfert(vlpTransfert, clsDataToken)[0].message);
            //Au-dela du solde restant, et vers un contact inconnu
            Assert.Equal("INSUFFICIENT_BALANCE", TontinewebClasse.pvgAddTransfert(vlpTransfert, clsDataToken)[0].message);
            //Le reste du solde (10000 - 6000) part encore
            vlpTransfert[0].amount = "4000";
            // 4000 is exactly the remainder, so it still passes, and the balance is now zero.
            Assert.Equal("OPERATION_SUCCES", TontinewebClasse.pvgAddTransfert(vlpTransfert, clsDataToken)[0].message);
            vlpTransfert[0].phone = "0700000061";
            vlpTransfert[0].amount = "10";
            // This number was never added as a contact, so the call answers CONTACT_NOT_FOUND.
            Assert.Equal("CONTACT_NOT_FOUND", TontinewebClasse.pvgAddTransfert(vlpTransfert, clsDataToken)[0].message);
        }

        [Fact]
        public void pvgVersementTontineMobile_sans_licence_repond_le_refus_et_apres_la_licence_l_agence_obtient_son_jeton_CinetPay()
        {
            pvgExecuter("INSERT INTO JOURNEETRAVAIL (AG_CODEAGENCE, JT_DATEJOURNEETRAVAIL, JT_STATUT) VALUES ('A61', '2026-12-10', 'O')");
            pvgExecuter("INSERT INTO AGENCE (AG_CODEAGENCE, AG_CINETAPIKEY, AG_CINETAPIPWD) VALUES ('A61', @P0, @P1)", clsRemplacantCinetpay.APIKEY, clsRemplacantCinetpay.PASSWORD);
            string SL_CLESESSION = pvgOuvrirSession("collecteur61", "04", "A61", "OP61", "");
            // The mobile versement is refused with WSB0004 even with an opened day and session,
            // which the test name gives as the licence refusal.
            Assert.Equal("WSB0004", new TontinewebClasse().pvgVersementTontineMobile("10/12/2026", "A61", "16", "1", "00000001", "01", "", "", "", "KOFFI", "", "", "500", "0707000061", "OP61",
                "collecteur61", "mdp", SL_CLESESSION, VERSIONAPK, "", "01", "FR", "AA").SL_CODEMESSAGE);
            clsAgence clsAgence = new clsParametreWSBLL().pvgTableLabelAgenceCrypter(new clsDonnee(), new clsObjetEnvoi { OE_PARAM = new[] { "A61" } });
            // The key and password read back through pvgTableLabelAgenceCrypter still obtain
            // exactly one token, so they match what was inserted.
            Assert.Single(new TontinewebClasse().pvgDemendetoken(new clsCinetpaytoken { Apikey = clsAgence.AG_CINETAPIKEY, Password = clsAgence.AG_CINETAPIPWD }));
        }

        [Fact]
        public void pvgSouscriptionMobileBanking_apres_la_licence_et_le_jeton_souscrit_le_numero_mobile()
        {
            pvgExecuter("INSERT INTO JOURNEETRAVAIL (AG_CODEAGENCE, JT_DATEJOURNEETRAVAIL, JT_STATUT) VALUES ('A62', '2026-12-10', 'O')");
            pvgExecuter("INSERT INTO EPARGNANTJOURNALIER (EJ_IDEPARGNANTJOURNALIER, AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER, EJ_NOMEPARGNANTJOURNALIER, CO_CODECOMPTE) VALUES ('A6200000001', 'A62', '00000001', 'KOFFI', 'C62')");
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            clsDonnee clsDonnee = new clsDonnee();
            // An empty token with the last argument "0" issues a new token for this saver.
            string TK_TOKEN = clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, "A62", "", "03", "A6200000001", "0").TK_TOKEN;
            Assert.Equal("WSB0017", clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, "A62", "x" + TK_TOKEN, "03", "A6200000001", "2").SL_CODEMESSAGE);
            Assert.Equal("TRUE", clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, "A62", TK_TOKEN, "03", "A6200000001", "2").SL_RESULTAT);
            Assert.Equal("TRUE", clsTontinewebWSBLL.pvgSouscriptionMobileBanking(clsDonnee, "FR", "A62", "C62", "SO62", "CI", "0758000062", "10/12/2026", "", "Abobo", "A6200000001", "01")[0].SL_RESULTAT);
            // The subscription detail row holds the mobile number followed by "225".
            Assert.Equal("0758000062|225", string.Join("|", clsTontinewebWSBLL.pvgChargerDansDataSetMOBILEDETAILSOUSCRIPTIONOPERATIONTONTINE(clsDonnee, new clsObjetEnvoi { OE_PARAM = new[] { "A62", "SO62" } }).Tables[0].Rows[0].ItemArray));
            Assert.Equal("SO62", clsTontinewebWSBLL.pvgInfoSousCriptionMobile(clsDonnee, "A62", "0758000062", "FR", "01").SO_CODESOUSCRIPTION);
            // The web entry point still refuses with WSB0004, even with a valid token.
            Assert.Equal("WSB0004", new TontinewebClasse().pvgSouscriptionMobileBanking("FR", "A62", "", "CI", "0758000063", "10/12/2026", "koffi@exemple.ci", "Abobo", "01", TK_TOKEN, "A6200000001", "agent", "mdp", "cle", VERSIONAPK, "AA").SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgCreationDetailFacture_apres_la_licence_met_le_versement_en_attente_jusqu_au_bon_jeton()
        {
            pvgExecuter("INSERT INTO EPARGNANTJOURNALIER (EJ_IDEPARGNANTJOURNALIER, AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER, EJ_NOMEPARGNANTJOURNALIER, CO_CODECOMPTE) VALUES ('A6300000001', 'A63', '00000001', 'KOFFI', 'C63')");
            // The card row is inserted directly, with no working day for this agency.
            pvgExecuter("INSERT INTO TONTINECARTE (CT_IDCARTE, AG_CODEAGENCE, CT_CODECARTE, EJ_IDEPARGNANTJOURNALIER, CT_DATECREATION) VALUES ('A6300000001', 'A63', '00000001', 'A6300000001', '2026-12-10')");
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            clsDonnee clsDonnee = new clsDonnee();
            string TK_TOKEN = clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, "A63", "", "01", "A6300000001", "0").TK_TOKEN;
            // The pending detail is recorded as transaction DT63, and the result names the saver
            // id as CL_IDCLIENT.
            Assert.Equal("A6300000001", clsTontinewebWSBLL.pvgCreationDetailFacture(clsDonnee, "A63", "DT63", "", ".", ".", "1", "800", "800", "800", "01", "00000001", "15", "01/01/1900", "", "01", "00000001", "KOFFI", "", "", "", "OP63", "0").CL_IDCLIENT);
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi { OE_PARAM = new[] { "A63", "DT63" } };
            // CAST to INTEGER gives "800" whatever decimal form DT_PU is stored in.
            Assert.Equal("800", pvgLire("SELECT CAST(DT_PU AS INTEGER) FROM MOBILEDETAILOPERATIONTONTINE WHERE DT_NUMEROTRANSACTION = 'DT63'").Rows[0][0].ToString());

            //Validation ("3") : le jeton, puis le versement, puis l'operation n'est plus en attente
            Assert.Equal("FALSE", clsTontinewebWSBLL.pvgValidationdeTOKEN(clsDonnee, "FR", "DT63", "000000" == TK_TOKEN ? "111111" : "000000", "01")[0].SL_RESULTAT);
            Assert.Equal("TRUE", clsTontinewebWSBLL.pvgValidationdeTOKEN(clsDonnee, "FR", "DT63", TK_TOKEN, "01")[0].SL_RESULTAT);
            Assert.Equal("TRUE", clsTontinewebWSBLL.pvgVersementTontine(clsDonnee, "FR", "A63", "15", "00000001", "00000001", "01", "", "", "", "KOFFI", "", "", "800", "", "10/12/2026", "OP63", "", "01")[0].SL_RESULTAT);
            clsTontinewebWSBLL.pvgUpdateStatutOperation(clsDonnee, new clsMobiledetailoperationtontine { AG_CODEAGENCE = "A63", DT_DATEVALIDATION = "10/12/2026" }, clsObjetEnvoi.OE_PARAM);
            Assert.Equal(0, clsTontinewebWSBLL.pvgChargerDansDataSetMOBILEDETAILOPERATIONTONTINE(clsDonnee, clsObjetEnvoi).Tables[0].Rows.Count);
            // The web entry point is refused with WSB0004.
            Assert.Equal("WSB0004", new TontinewebClasse().pvgCreationDetailFacture("10/12/2026", "A63", "15", "1", "00000001", "01", "", "", "", "KOFFI", "", "", "800", "0707000063", "OP63",
                "agent", "mdp", "cle", VERSIONAPK, "0", "", "N", "", "", "", "FR", "AA").SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgAjouterComptabilisation_passe_le_lot_sous_un_bordereau()
        {
            string SL_CLESESSION = pvgSessionOperateur("comptable64");
            DateTime MC_DATEPIECE = new DateTime(2026, 12, 10);
            // One movement of 5000 is matched by one 5000 note entered once, on the same account
            // and date.
            clsObjetversement clsObjetversement = new clsObjetversement
            {
                clsEtatmouvementacomptabilisers1 = new List<clsEtatmouvementacomptabiliser> {
                    new clsEtatmouvementacomptabiliser { AG_CODEAGENCE = "A64", PV_CODEPOINTVENTE = "", MB_IDTIERS = "MB64", CO_CODECOMPTE = "C64", PL_CODENUMCOMPTE = "P64", EM_NUMEROSEQUENCE = "1", EM_REFERENCEPIECE = "R",
                        EM_LIBELLEOPERATION = "Apport", EM_NOMOBJET = "CAISSE", TS_CODETYPESCHEMACOMPTABLE = "TS", EM_SCHEMACOMPTABLECODE = "S", EM_SENSBILLETAGE = "E", SC_LIGNECACHEE = "N", OP_CODEOPERATEUR = "OP1",
                        EM_NOMTIERS = "", PI_CODEPIECE = "", EM_NUMPIECETIERS = "", EM_DATEPIECE = MC_DATEPIECE, EM_MONTANT = 5000 } },
                clsEtatmouvementacomptabilisers2 = new List<clsEtatmouvementacomptabiliser>(),
                clsBilletages = new List<clsBilletage> { new clsBilletage { AG_CODEAGENCE = "A64", BI_NUMPIECE = "", BI_NUMSEQUENCE = "1", MC_NUMPIECE = "", MC_NUMSEQUENCE = "1", CB_CODECOUPURE = "5000",
                    PL_CODENUMCOMPTE = "P64", TYPEOPERATION = "E", BI_QUANTITEENTREE = 1, BI_QUANTITESORTIE = 0, MC_DATEPIECE = MC_DATEPIECE } }
            };
            clsResultat clsResultat = new TontinewebClasse().pvgAjouterComptabilisation(clsObjetversement, "10/12/2026", "A64", "comptable64", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA");
            // This first batch gets bordereau number 1.
            Assert.Equal("TRUE|1", clsResultat.SL_RESULTAT + "|" + clsResultat.SL_NUMEROBORDERAU);
            // The join on piece number shows the movement posted as a credit on C64 for tiers
            // MB64, with its 5000 note.
            Assert.Equal("C64|C|MB64|5000", string.Join("|", pvgLire("SELECT CO_CODECOMPTE, MC_SENS, MB_IDTIERS, CB_CODECOUPURE FROM MOUVEMENTCOMPTABLE M INNER JOIN BILLETAGE B ON B.MC_NUMPIECE = M.MC_NUMPIECE AND B.AG_CODEAGENCE = M.AG_CODEAGENCE WHERE M.AG_CODEAGENCE = 'A64'").Rows[0].ItemArray));
        }

        [Fact]
        public void pvgDownloadPhotoSignature_rend_l_image_enregistree_sous_ce_nom()
        {
            const string IMAGE = "R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7";
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            pvgCreerCompteWeb("agent65", "mdp", "04", "A65", "OP65", "");
            // The result is not checked; the image is stored under the name photo65.gif.
            TontinewebClasse.pvgUploadPhotoSignature("", IMAGE, "", "photo65.gif", "", "agent65", "mdp", "04", "FR", "AA");
            // Type "01" with the same name returns the exact string that was uploaded.
            Assert.Equal(IMAGE, TontinewebClasse.pvgDownloadPhotoSignature("", "photo65.gif", "01", "FR", "AA").IM_IMAGE);
            // Type "02" and an unknown name both return WSB0028.
            Assert.Equal("WSB0028", TontinewebClasse.pvgDownloadPhotoSignature("", "photo65.gif", "02", "FR", "AA").SL_CODEMESSAGE);
            Assert.Equal("WSB0028", TontinewebClasse.pvgDownloadPhotoSignature("", "inconnue.gif", "01", "FR", "AA").SL_CODEMESSAGE);
        }
    }
}
