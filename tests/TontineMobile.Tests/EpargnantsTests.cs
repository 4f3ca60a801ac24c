/*
 * Covers saver creation through the service entry, directly through the business layer, and as a
 * deferred batch, then the storage and reading of each saver's photo and signature. The
 * TontinewebClasse entry takes login, password, session key, app version and MAC address and is
 * expected to refuse these test devices with WSB0004. The successful creations therefore call
 * clsTontinewebWSBLL with a clsDonnee instead. A created saver's identifier is the agency code
 * followed by an eight-digit code, and the photo calls then use it as EJ_IDEPARGNANTJOURNALIER.
 * Photos and signatures go to the service as base64 text and to the business layer as bytes.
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
    /// Epargnants : creation (directe et differee), photos et signatures
    /// </summary>
    public class EpargnantsTests : clsBaseTest
    {
        /// <summary>
        /// Base64 text used as picture data; it only needs to come back unchanged and to be valid
        /// input for Convert.FromBase64String.
        /// </summary>
        private const string PHOTO = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==";
        /// <summary>
        /// A second base64 value, different from PHOTO, so that swapped photo and signature
        /// arguments can be detected on read.
        /// </summary>
        private const string SIGNATURE = "R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7";

        //Creation par le service : seuls le nom, le telephone et la date changent d'un cas a l'autre
        private static clsMiccomptewebmotpasseoublie pvpCreer(string DATEJOURNEE, string EJ_NOMEPARGNANTJOURNALIER, string EJ_TELEPHONE)
        {
            // Goes through the service entry as agency A20, operator OP20, login agent20 with key
            // cle and device AA:20; only the day, the name and the phone change between cases.
            return new TontinewebClasse().pvgCreationClientTontine(DATEJOURNEE, "A20", "OP20", "0101", "Abobo", "CI", "01", "01", "01", "", EJ_NOMEPARGNANTJOURNALIER, "Awa", "01/01/1990", "Abidjan",
                EJ_TELEPHONE, "", "", "", "CNI1", "", "Néant", "0", "CM1", "500", "", "01", "agent20", "mdp", "cle", VERSIONAPK, "FR", "AA:20");
        }

        /// <summary>
        /// Calls the business layer with no login, key or MAC address, and with a day-first birth
        /// date and 2 children; each call in the same agency gets that agency's next code.
        /// </summary>
        private static List<clsMiccomptewebmotpasseoublie> pvpCreerApresLicence(clsDonnee clsDonnee, string AG_CODEAGENCE, string EJ_NOMEPARGNANTJOURNALIER)
        {
            return new clsTontinewebWSBLL().pvgCreationClientTontine(clsDonnee, "FR", AG_CODEAGENCE, "OP21", "0101", "ABOBO", "CI", "01", "01", "01", "", EJ_NOMEPARGNANTJOURNALIER, "AWA", "10/12/2026",
                "01/01/1990", "ABIDJAN", "0707212121", "", "awa@exemple.ci", "", "CNI1", "", "NEANT", "2", "CM1", "500", "", "01");
        }

        [Fact]
        public void pvgCreationClientTontine_apres_la_licence_cree_l_epargnant_son_client_et_son_compte_puis_le_SMS()
        {
            // Operator OP21 belongs to A21 with point of sale PV21, which the creation result
            // reports as PV_CODEPOINTVENTE.
            pvgExecuter("INSERT INTO OPERATEUR (OP_CODEOPERATEUR, AG_CODEAGENCE, PV_CODEPOINTVENTE) VALUES ('OP21', 'A21', 'PV21')");
            // The agency row supplies the AG_EMAIL that the creation result carries back.
            pvgExecuter("INSERT INTO AGENCE (AG_CODEAGENCE, AG_EMAIL, AG_EMAILMOTDEPASSE) VALUES ('A21', 'agence@exemple.ci', 'secret')");
            clsDonnee clsDonnee = new clsDonnee();
            clsMiccomptewebmotpasseoublie vlpPremier = pvpCreerApresLicence(clsDonnee, "A21", "KOFFI")[0];
            // Second creation in A21: its identifier is A21 followed by 00000002, one more than
            // the first saver's code.
            clsMiccomptewebmotpasseoublie vlpSecond = pvpCreerApresLicence(clsDonnee, "A21", "YAO")[0];
            Assert.Equal("TRUE", vlpSecond.SL_RESULTAT);
            Assert.Equal("A2100000002", vlpSecond.CL_IDCLIENT);
            Assert.Equal("PV21", vlpSecond.PV_CODEPOINTVENTE);
            Assert.Equal("agence@exemple.ci", vlpSecond.AG_EMAIL);
            // The welcome text is built from the name and first name, the eight-digit saver code
            // and an account code that ends with the client identifier.
            Assert.Equal("Bienvenue YAO AWA. Votre code épargnant est 00000002 et votre compte 251A2100000002.", vlpSecond.SL_MESSAGECLIENT);
            // Reads the first saver back: the day-first birth date is stored year first, and
            // EJ_NBENFANT holds the 2 passed by pvpCreerApresLicence.
            Assert.Equal("1990-01-01|2", string.Join("|", pvgLire("SELECT EJ_DATENAISSANCE, EJ_NBENFANT FROM EPARGNANTJOURNALIER WHERE EJ_IDEPARGNANTJOURNALIER = 'A2100000001'").Rows[0].ItemArray));
            //Le client de meme identifiant est trouve par son code, et le SMS part dans la boite d'envoi
            Assert.Equal("KOFFI", new clsTontinewebWSBLL().pvgVerificationClient(clsDonnee, "A21", "00000001", "", "FR", "02")[0].CL_NOMCLIENT);
            // SMS sending is expected to be enabled for A21 before the welcome message is queued.
            Assert.True(new clsGestionSMSWSBLL().pvgDecisionEnvoiSMS(clsDonnee, "A21"));
            // Queues the welcome SMS as operation type 0008, using the account, object and date
            // returned by the creation.
            Assert.Equal("TRUE", new clsSmsoutWSBLL().pvgTraitementSms(clsDonnee, "A21", vlpSecond.PV_CODEPOINTVENTE, vlpSecond.CO_CODECOMPTE, vlpSecond.OB_NOMOBJET, "0707212121", "OP21", DateTime.Parse(vlpSecond.RP_DATE),
                "", vlpSecond.CL_IDCLIENT, "", vlpSecond.SL_MESSAGECLIENT, "0008", "0", "01/01/1900", "0", "0", "N", "0", vlpSecond.SL_LIBELLE1, vlpSecond.SL_LIBELLE2).SL_RESULTAT);
            // The outbox row of type 0008 points to the second client.
            Assert.Equal("A2100000002", pvgLire("SELECT CL_IDCLIENT FROM SMSOUT WHERE TE_CODESMSTYPEOPERATION = '0008'").Rows[0][0]);
            //Nombre d'enfants non renseigne
            Assert.Equal("TRUE", new clsTontinewebWSBLL().pvgCreationClientTontine(clsDonnee, "FR", "A21", "OP21", "0101", "ABOBO", "CI", "01", "01", "01", "", "ZADI", "AWA", "10/12/2026",
                "01/01/1990", "ABIDJAN", "0707212122", "", "", "", "CNI2", "", "NEANT", "", "CM1", "500", "", "01")[0].SL_RESULTAT);
        }

        [Fact]
        public void pvgCreationClientTontine_prend_un_code_que_les_clients_de_l_agence_n_ont_pas()
        {
            // Agency A23 already has a client with code 00000001, so the new saver must skip it
            // and get A2300000002.
            pvgExecuter("INSERT INTO MICCLIENT (CL_IDCLIENT, AG_CODEAGENCE, CL_CODECLIENT, CL_NOMCLIENT) VALUES ('CLI23', 'A23', '00000001', 'KONE')");
            Assert.Equal("A2300000002", pvpCreerApresLicence(new clsDonnee(), "A23", "KOFFI")[0].CL_IDCLIENT);
        }

        [Fact]
        public void pvgCreationClientTontine_refuse_une_journee_fermee_un_telephone_avec_espace_un_nom_manquant_puis_la_licence()
        {
            // Only one day is open for A20; asking for the following day gives GNE0076.
            pvgExecuter("INSERT INTO JOURNEETRAVAIL (AG_CODEAGENCE, JT_DATEJOURNEETRAVAIL, JT_STATUT) VALUES ('A20', '2026-12-10', 'O')");
            Assert.Equal("GNE0076", pvpCreer("11/12/2026", "KOFFI", "0707202020").SL_CODEMESSAGE);
            // Spaces in the phone give MSB0011 and an empty name gives MSB0066; no account exists
            // yet, so these answers do not depend on the session.
            Assert.Equal("MSB0011", pvpCreer("10/12/2026", "KOFFI", "07 07 20 20 20").SL_CODEMESSAGE);
            Assert.Equal("MSB0066", pvpCreer("10/12/2026", "", "0707202020").SL_CODEMESSAGE);
            // Account agent20 of type 04 with key cle marked connected, so the remaining refusal
            // is the licence of device AA:20, WSB0004.
            pvgCreerCompteWeb("agent20", "mdp", "04", "A20", "OP20", "");
            pvgExecuter("UPDATE MICCOMPTEWEB SET SL_CLESESSION = 'cle', CW_CONNECTE = 'O' WHERE SL_LOGIN = 'agent20'");
            Assert.Equal("WSB0004", pvpCreer("10/12/2026", "KOFFI", "0707202020").SL_CODEMESSAGE);
            // None of the four refused calls left a saver in A20.
            Assert.Equal(0, pvgLire("SELECT * FROM EPARGNANTJOURNALIER WHERE AG_CODEAGENCE = 'A20'").Rows.Count);
        }

        [Fact]
        public void pvgCreationClientTontineDiffere_sans_licence_ne_cree_rien_et_apres_la_licence_chaque_element_devient_un_epargnant_avec_sa_photo()
        {
            // Two deferred elements that differ only by name and share agency A22, operator OP22,
            // the session data and PHOTO.
            List<clsParametreClientdiffere> vlpElements = new List<clsParametreClientdiffere>();
            foreach (string EJ_NOMEPARGNANTJOURNALIER in new[] { "TANO", "BROU" })
                vlpElements.Add(new clsParametreClientdiffere { DATEJOURNEE = "10/12/2026", AG_CODEAGENCE = "A22", OP_CODEOPERATEUR = "OP22", CO_CODECOMMUNE = "0101", EJ_ADRESSEGEOGRAPHIQUE = "Abobo",
                    PY_CODEPAYSNATIONALITE = "CI", SM_CODESITUATIONMATRIMONIALE = "01", PF_CODEPROFESSION = "01", PI_CODEPIECE = "01", EJ_BOITEPOSTALE = "", EJ_NOMEPARGNANTJOURNALIER = EJ_NOMEPARGNANTJOURNALIER,
                    EJ_PRENOMEPARGNANTJOURNALIER = "Awa", EJ_DATENAISSANCE = "01/01/1990", EJ_LIEUNAISSANCE = "Abidjan", EJ_TELEPHONE = "0707222222", EJ_FAX = "", EJ_EMAIL = "", EJ_SITEWEB = "", EJ_NUMPIECE = "CNI",
                    EJ_DATEEXPIRATIONPIECE = "", EJ_REGIMEMATRIMONIALE = "Néant", EJ_NBENFANT = "0", CM_IDCOMMERCIAL = "CM1", MI_VALEUR = "500", TYPEOPERATION = "01", SL_LOGIN = "agent22", SL_MOTDEPASSE = "mdp",
                    SL_CLESESSION = "cle", SL_VERSIONAPK = VERSIONAPK, LG_CODELANGUE = "FR", OS_MACADRESSE = "AA:22", PHOTO = PHOTO, SIGNATURE = "" });
            pvgExecuter("INSERT INTO JOURNEETRAVAIL (AG_CODEAGENCE, JT_DATEJOURNEETRAVAIL, JT_STATUT) VALUES ('A22', '2026-12-10', 'O')");
            pvgCreerCompteWeb("agent22", "mdp", "04", "A22", "OP22", "");
            pvgExecuter("UPDATE MICCOMPTEWEB SET SL_CLESESSION = 'cle', CW_CONNECTE = 'O' WHERE SL_LOGIN = 'agent22'");
            // The whole batch goes through the service entry and is refused with WSB0004, with no
            // saver created in A22.
            Assert.Equal("WSB0004", new TontinewebClasse().pvgCreationClientTontineDiffere(vlpElements).SL_CODEMESSAGE);
            Assert.Equal(0, pvgLire("SELECT * FROM EPARGNANTJOURNALIER WHERE AG_CODEAGENCE = 'A22'").Rows.Count);

            //Apres la licence, chaque element : creation puis photo de l'epargnant cree
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            // Each element gets its own clsDonnee and transaction: the creation, then the photo
            // keyed on the CL_IDCLIENT just returned, so both writes of one element share a
            // transaction.
            foreach (clsParametreClientdiffere vlpElement in vlpElements)
            {
                clsDonnee clsDonnee = new clsDonnee();
                clsDonnee.pvgDemarrerTransaction();
                // Only agency, operator, name, day, birth date and type 01 come from the element;
                // every other field is empty.
                clsMiccomptewebmotpasseoublie vlpCree = clsTontinewebWSBLL.pvgCreationClientTontine(clsDonnee, "FR", vlpElement.AG_CODEAGENCE, vlpElement.OP_CODEOPERATEUR, "", "", "", "", "", "", "",
                    vlpElement.EJ_NOMEPARGNANTJOURNALIER, "", vlpElement.DATEJOURNEE, "01/01/1990", "", "0101", "", "", "", "", "", "", "0", "", "", "", "01")[0];
                clsTontinewebWSBLL.pvgAjouterPhotoEpargnant(clsDonnee, new clsTontineEpargnantJournalierphoto { AG_CODEAGENCE = vlpElement.AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER = vlpCree.CL_IDCLIENT,
                    EJ_PHOTO = Convert.FromBase64String(vlpElement.PHOTO), OP_CODEOPERATEUR = vlpCree.OP_CODEOPERATEUR }, new clsObjetEnvoi());
                clsDonnee.pvgTerminerTransaction(false);
            }
            // Listing all photos and keeping A22 gives both savers in creation order with their
            // operator: A2200000001, then A2200000002.
            Assert.Equal("A2200000001|OP22|A2200000002|OP22", string.Join("|", new TontinewebClasse().pvgPHOTOClientTontine(new List<clsTontineEpargnantJournalierphoto>())
                .FindAll(p => p.AG_CODEAGENCE == "A22").ConvertAll(p => p.EJ_IDEPARGNANTJOURNALIER + "|" + p.OP_CODEOPERATEUR)));
        }

        [Fact]
        public void pvgAjouterPhotoEpargnant_enregistre_la_photo_et_la_signature_que_pvgPHOTOClientTontineUnitaire_rend()
        {
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            pvgCreerCompteWeb("agent23", "mdp", "04", "A23", "OP23", "");
            //Mot de passe faux : rien n'est enregistre
            Assert.Equal("WSB0006", TontinewebClasse.pvgAjouterPhotoEpargnant("A23", "EJ23", SIGNATURE, PHOTO, "OP23", "agent23", "faux", "04", "FR", "AA").SL_CODEMESSAGE);
            Assert.Equal("TRUE", TontinewebClasse.pvgAjouterPhotoEpargnant("A23", "EJ23", PHOTO, SIGNATURE, "OP23", "agent23", "mdp", "04", "FR", "AA").SL_RESULTAT);
            // Reading by agency and saver id returns both values as base64 text equal to what was
            // sent.
            List<clsTontineEpargnantJournalierphotoDTO> vlpPhoto = TontinewebClasse.pvgPHOTOClientTontineUnitaire(new List<clsTontineEpargnantJournalierphoto> { new clsTontineEpargnantJournalierphoto { AG_CODEAGENCE = "A23", EJ_IDEPARGNANTJOURNALIER = "EJ23" } });
            Assert.Equal(PHOTO, vlpPhoto[0].EJ_PHOTO);
            Assert.Equal(SIGNATURE, vlpPhoto[0].EJ_SIGNATURE);
            // The full listing, called with an empty filter list, also holds EJ23 with operator
            // OP23.
            Assert.Contains(TontinewebClasse.pvgPHOTOClientTontine(new List<clsTontineEpargnantJournalierphoto>()), p => p.EJ_IDEPARGNANTJOURNALIER == "EJ23" && p.OP_CODEOPERATEUR == "OP23");
        }

        [Fact]
        public void pvgAjouterPhotoEpargnantMaintenance_remplace_la_photo_et_la_signature()
        {
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            pvgCreerCompteWeb("agent24", "mdp", "04", "A24", "OP24", "");
            Assert.Equal("TRUE", TontinewebClasse.pvgAjouterPhotoEpargnant("A24", "EJ24", PHOTO, SIGNATURE, "OP24", "agent24", "mdp", "04", "FR", "AA").SL_RESULTAT);
            // The maintenance call takes no login or password and sends SIGNATURE as the photo and
            // an empty signature, under another operator.
            Assert.Equal("TRUE", TontinewebClasse.pvgAjouterPhotoEpargnantMaintenance("A24", "EJ24", SIGNATURE, "", "OP25", "04", "FR").SL_RESULTAT);
            clsTontineEpargnantJournalierphotoDTO vlpPhoto = TontinewebClasse.pvgPHOTOClientTontineUnitaire(new List<clsTontineEpargnantJournalierphoto> { new clsTontineEpargnantJournalierphoto { AG_CODEAGENCE = "A24", EJ_IDEPARGNANTJOURNALIER = "EJ24" } })[0];
            // Both fields are replaced: the photo now holds SIGNATURE and the signature is empty.
            Assert.Equal(SIGNATURE, vlpPhoto.EJ_PHOTO);
            Assert.Equal("", vlpPhoto.EJ_SIGNATURE);
        }

        [Fact]
        public void pvgPHOTOClientTontineUnitaire_repond_la_saisie_obligatoire_ou_aucun_enregistrement()
        {
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // A missing agency code is reported by field name; an agency and saver pair with no
            // photo gives the no-record message.
            Assert.Equal("Saisie obligatoire  !!! : AG_CODEAGENCE", TontinewebClasse.pvgPHOTOClientTontineUnitaire(new List<clsTontineEpargnantJournalierphoto> { new clsTontineEpargnantJournalierphoto { EJ_IDEPARGNANTJOURNALIER = "EJ1" } })[0].SL_MESSAGE);
            Assert.Equal("Aucun enregistrement trouvé !!!", TontinewebClasse.pvgPHOTOClientTontineUnitaire(new List<clsTontineEpargnantJournalierphoto> { new clsTontineEpargnantJournalierphoto { AG_CODEAGENCE = "A99", EJ_IDEPARGNANTJOURNALIER = "EJ99" } })[0].SL_MESSAGE);
        }
    }
}
