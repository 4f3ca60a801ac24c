/*
 * Checks mobile service entries against rows that the static constructor writes once for the
 * class. These rows are one agency, one saver with two DAV subscriptions carrying SIG codes and
 * one MOBILE subscription carrying a phone number, and a web account for an agent. Tests call
 * either TontinewebClasse, which checks login, session key and licence before doing the work, or
 * clsTontinewebWSBLL directly, which skips those checks. Several tests read the tables back with
 * pvgLire to confirm what was stored, or that nothing was stored after a refusal. Tests that need
 * more rows insert them at the start of their own body.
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
    /// Images enregistrees sous leur nom, souscriptions et operations, acomptes, types d'operation
    /// </summary>
    public class MobileTests : clsBaseTest
    {
        /// <summary>
        /// Small base64 payload used for both photo and signature; the signature test re-encodes
        /// the stored bytes and expects this exact string back, so it must stay valid base64.
        /// </summary>
        private const string IMAGE = "R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7";

        /// <summary>
        /// Runs once before the tests of the class; the upload, SIG listing and subscription lookup
        /// tests depend on the agency A50 rows and the agent50 account written here.
        /// </summary>
        static MobileTests()
        {
            pvgExecuter("INSERT INTO AGENCE (AG_CODEAGENCE, AG_RAISONSOCIAL) VALUES ('A50', 'Agence Adjamé')");
            pvgExecuter("INSERT INTO EPARGNANTJOURNALIER (EJ_IDEPARGNANTJOURNALIER, AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER, EJ_NOMEPARGNANTJOURNALIER) VALUES ('A5000000001', 'A50', '00000001', 'KOFFI')");
            // S501 and S502 are DAV with SIG codes and no phone, S503 is MOBILE with a phone and
            // no SIG code; pvgListeCodeSigUtilise returns one kind or the other depending on its
            // type argument.
            pvgExecuter("INSERT INTO SOUSCRIPTION (SO_CODESOUSCRIPTION, AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, SO_TYPESOUSCRIPTION, ID_CLIENTSIG, SO_TELEPHONE, SO_DATESOUSCRIPTION) VALUES " +
                "('S501', 'A50', 'A5000000001', 'DAV', 'SIG501', NULL, '2026-12-10'), ('S502', 'A50', 'A5000000001', 'DAV', 'SIG502', NULL, '2026-12-10'), ('S503', 'A50', 'A5000000001', 'MOBILE', NULL, '0758000001', '2026-12-10')");
            // Web account agent50 with password mdp, the valid login of the upload tests; the
            // password faux is refused with WSB0006.
            pvgCreerCompteWeb("agent50", "mdp", "04", "A50", "OP50", "");
        }

        [Fact]
        public void pvgUploadPhotoSignature_enregistre_les_deux_images_sous_leur_nom_et_refuse_ce_qui_n_est_pas_du_base64()
        {
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // Photo and signature in one call, each stored under the file name given for it.
            Assert.Equal("TRUE", TontinewebClasse.pvgUploadPhotoSignature("", IMAGE, IMAGE, "photo51.gif", "signature51.gif", "agent50", "mdp", "04", "FR", "AA").SL_RESULTAT);
            // The photo is stored with type 01 and the signature with 02; GROUP_CONCAT joins them
            // with a pipe in the order the rows come back.
            Assert.Equal("01|02", pvgLire("SELECT GROUP_CONCAT(IM_TYPEIMAGE, '|') FROM PHOTOSIGNATURE WHERE IM_NOMIMAGE IN ('photo51.gif', 'signature51.gif')").Rows[0][0]);
            // Text that is not base64 makes the call return FALSE, and photo52 is not written.
            Assert.Equal("FALSE", TontinewebClasse.pvgUploadPhotoSignature("", "pas du base64 !", "", "photo52.gif", "", "agent50", "mdp", "04", "FR", "AA").SL_RESULTAT);
            // Valid image but wrong password: refused with WSB0006.
            Assert.Equal("WSB0006", TontinewebClasse.pvgUploadPhotoSignature("", IMAGE, "", "photo52.gif", "", "agent50", "faux", "04", "FR", "AA").SL_CODEMESSAGE);
            // Neither refused call left a row for photo52.
            Assert.Equal(0, pvgLire("SELECT * FROM PHOTOSIGNATURE WHERE IM_NOMIMAGE = 'photo52.gif'").Rows.Count);
        }

        [Fact]
        public void pvgUploadSignature_enregistre_la_signature_sous_son_nom()
        {
            // Wrong password first, refused with WSB0006, before the valid upload below.
            Assert.Equal("WSB0006", new TontinewebClasse().pvgUploadSignature("", IMAGE, "signature53.gif", "agent50", "faux", "04", "FR", "AA").SL_CODEMESSAGE);
            Assert.Equal("TRUE", new TontinewebClasse().pvgUploadSignature("", IMAGE, "signature53.gif", "agent50", "mdp", "04", "FR", "AA").SL_RESULTAT);
            // Reads the blob back and re-encodes it; getting IMAGE again means the bytes were
            // stored unchanged, under type 02.
            Assert.Equal(IMAGE, System.Convert.ToBase64String((byte[])pvgLire("SELECT IM_IMAGE FROM PHOTOSIGNATURE WHERE IM_NOMIMAGE = 'signature53.gif' AND IM_TYPEIMAGE = '02'").Rows[0][0]));
        }

        [Fact]
        public void pvgListeCodeSigUtilise_rend_les_codes_SIG_ou_les_numeros_mobiles_de_l_epargnant()
        {
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // Opens a client session (profile 02) on saver A5000000001; only the returned key
            // passes the session check below.
            string SL_CLESESSION = pvgOuvrirSession("client50", "02", "A50", "", "A5000000001");
            // Key cle does not match the opened session: WSB0003.
            Assert.Equal("WSB0003", TontinewebClasse.pvgListeCodeSigUtilise("FR", "A50", "1", "01", "client50", "mdp", "cle", VERSIONAPK, "AA")[0].SL_CODEMESSAGE);
            // Type 01 lists the SIG codes of the two DAV subscriptions; saver code 1 reaches the
            // same saver as 00000001, the only one in A50.
            Assert.Equal(new[] { "SIG501", "SIG502" }, TontinewebClasse.pvgListeCodeSigUtilise("FR", "A50", "1", "01", "client50", "mdp", SL_CLESESSION, VERSIONAPK, "AA").ConvertAll(s => s.ID_CLIENTSIG));
            // Type 03 returns the single MOBILE subscription with its phone number.
            Assert.Equal("0758000001", Assert.Single(TontinewebClasse.pvgListeCodeSigUtilise("FR", "A50", "00000001", "03", "client50", "mdp", SL_CLESESSION, VERSIONAPK, "AA")).SO_TELEPHONE);
            // Type 02 answers WSB0001 with these rows.
            Assert.Equal("WSB0001", TontinewebClasse.pvgListeCodeSigUtilise("FR", "A50", "00000001", "02", "client50", "mdp", SL_CLESESSION, VERSIONAPK, "AA")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgUserAcompteList_apres_la_licence_rend_les_versements_du_client_ou_du_membre()
        {
            // Piece 1 credits 500 to client CL54 and balances it with a debit that has no client;
            // piece 2 credits 700 to member MB54.
            pvgExecuter("INSERT INTO MOUVEMENTCOMPTABLE (AG_CODEAGENCE, MC_NUMPIECE, MC_NUMSEQUENCE, MC_DATEPIECE, CL_IDCLIENT, MB_IDTIERS, MC_SENS, MC_MONTANT, MC_DATESAISIE) VALUES " +
                "('A54', '1', 1, '2026-12-09', 'CL54', NULL, 'C', 500, '2026-12-09'), ('A54', '1', 2, '2026-12-09', NULL, NULL, 'D', 500, '2026-12-09'), ('A54', '2', 1, '2026-12-10', NULL, 'MB54', 'C', 700, '2026-12-10')");
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            // Type 01 with the client only keeps the one credit line for CL54, 500; the debit line
            // without a client is not returned.
            Assert.Equal("500", Assert.Single(clsTontinewebWSBLL.pvgUserAcompteList(new clsDonnee(), "CL54", "", "01", "FR")).MC_MONTANT);
            // Type 04 with client and member returns both pieces, 1 then 2.
            Assert.Equal(new[] { "1", "2" }, clsTontinewebWSBLL.pvgUserAcompteList(new clsDonnee(), "CL54", "MB54", "04", "FR").ConvertAll(a => a.MC_NUMPIECE));
            string SL_CLESESSION = pvgOuvrirSession("client54", "02", "A54", "", "CL54");
            // Through the service, even a valid client session stops at the licence check:
            // WSB0004.
            Assert.Equal("WSB0004", new TontinewebClasse().pvgUserAcompteList("", "CL54", "", "01", "client54", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA")[0].SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgInfoSousCriptionMobile_rend_la_souscription_du_numero_dans_l_agence()
        {
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            // Looks up by agency and phone; the result joins subscription S503, the saver's name
            // and the agency's name.
            clsInfoSouscriptionMobile clsInfoSouscriptionMobile = TontinewebClasse.pvgInfoSousCriptionMobile("A50", "0758000001", "FR", "01");
            Assert.Equal("S503|KOFFI|Agence Adjamé", clsInfoSouscriptionMobile.SO_CODESOUSCRIPTION + "|" + clsInfoSouscriptionMobile.EJ_NOMEPARGNANTJOURNALIER + "|" + clsInfoSouscriptionMobile.AG_RAISONSOCIAL);
            // A phone with no subscription in the agency: WSB0026.
            Assert.Equal("WSB0026", TontinewebClasse.pvgInfoSousCriptionMobile("A50", "0758999999", "FR", "01").SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgInfoAgenceOperation_rend_l_agence_et_la_souscription_de_la_transaction()
        {
            // Transaction DT55 points at subscription S503, whose phone is the one expected below.
            pvgExecuter("INSERT INTO MOBILEDETAILOPERATIONTONTINE (DT_NUMEROTRANSACTION, AG_CODEAGENCE, SO_CODESOUSCRIPTION, DT_DATESAISIE) VALUES ('DT55', 'A50', 'S503', '2026-12-10')");
            TontinewebClasse TontinewebClasse = new TontinewebClasse();
            clsInfoSouscriptionMobile clsInfoSouscriptionMobile = TontinewebClasse.pvgInfoAgenceOperation("FR", "DT55");
            Assert.Equal("A50|0758000001", clsInfoSouscriptionMobile.AG_CODEAGENCE + "|" + clsInfoSouscriptionMobile.SO_TELEPHONE);
            // Unknown transaction number: WSB0027.
            Assert.Equal("WSB0027", TontinewebClasse.pvgInfoAgenceOperation("FR", "DT99").SL_CODEMESSAGE);
        }

        [Fact]
        public void pvgChargerDansDataSet1Billetage_rend_les_types_d_operation_de_l_objet_dans_l_agence()
        {
            // Three operation types, but only 56A and 56B are tied to object CAISSE in A56; 56C
            // belongs to TONTINE.
            pvgExecuter("INSERT INTO TYPEOPERATION (TO_CODETYPEOPERATION, TO_LIBELLE) VALUES ('56A', 'Versement'), ('56B', 'Retrait'), ('56C', 'Virement')");
            // 56A appears in two schemas, T561 and T562, yet is expected only once in the result.
            pvgExecuter("INSERT INTO TYPESCHEMACOMPTABLE (TS_CODETYPESCHEMACOMPTABLE, AG_CODEAGENCE, OB_NOMOBJET, TO_CODETYPEOPERATION, TS_LIBELLE) VALUES " +
                "('T561', 'A56', 'CAISSE', '56A', 'a'), ('T562', 'A56', 'CAISSE', '56A', 'b'), ('T563', 'A56', 'CAISSE', '56B', 'c'), ('T564', 'A56', 'TONTINE', '56C', 'd')");
            // Operator session opened by the base class helper for login billetage.
            string SL_CLESESSION = pvgSessionOperateur("billetage");
            List<clsTypeoperation> vlpTypes = new TontinewebClasse().pvgChargerDansDataSet1Billetage("", "A56", "CAISSE", "billetage", "mdp", SL_CLESESSION, VERSIONAPK, "FR", "AA");
            // Each type of CAISSE in A56 once, 56A then 56B, with its label.
            Assert.Equal(new[] { "56A|Versement", "56B|Retrait" }, vlpTypes.ConvertAll(t => t.TO_CODETYPEOPERATION + "|" + t.TO_LIBELLE));
        }
    }
}
