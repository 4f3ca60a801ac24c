/*
 * Records accounting entries sent by the mobile client, returns a stored photo or signature image,
 * and calls the CinetPay HTTP API for a login token, contacts, money transfers and the transfer
 * balance. The two database-backed operations follow the same steps. They check the required
 * strings in a fixed order and answer the first empty one with a localized message from
 * pvgMobileSystemeException. Otherwise they load OE_D and OE_X from app settings into the shared
 * clsDonnee, start a transaction, delegate to clsTontinewebWSBLL and end the transaction in
 * finally. The CinetPay methods build an HttpWebRequest on the URLCINETPAY base address, force TLS
 * 1.2, read the JSON reply with Newtonsoft.Json and swallow any exception, so a failure shows up
 * as an empty list or null rather than a throw.
 */
namespace TontineMobile.WCF
{
    using System;
    using System.Configuration;
    using System.Data.SqlClient;
    using TontineMobile.BOJ;
    using System.Collections.Generic;    
    using System.Net;
    using System.IO;
    using Newtonsoft.Json;
    using System.Web;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Security;
    using System.Security.AccessControl;
    using System.Security.Cryptography;


    /// <summary>
    /// Classe d'implémentation de l'interface I TontinewebClasse.
    /// </summary>
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        /// Records a deposit's accounting movements and note counts through the business layer
        /// inside one database transaction, and always answers with a single clsResultat. On
        /// success it carries the slip number in SL_NUMEROBORDERAU with code "00" and TRUE.
        /// Otherwise it carries the parameter or session message, or code "99" with FALSE.
        /// </summary>
        public clsResultat pvgAjouterComptabilisation(clsObjetversement clsObjetversement,string DATEJOURNEE, string AG_CODEAGENCE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            /// Déclaration des variables.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // Each path adds exactly one result to this list, and every return hands back list[0].
            List<clsResultat> list = new List<clsResultat>();
            clsResultat rt = new clsResultat();
            List<clsMiccomptewebResultat> clsMiccomptewebResultats = new List<clsMiccomptewebResultat>();
            #region Gestion du paramétrage.
            // The checks run in this order: agency, language, MAC address, APK version, login,
            // password, session key. The first null or empty value decides the message code, and
            // the method returns before any transaction is started. Example: an empty login with
            // the four values before it set returns the message for "MSB0003".
            if (String.IsNullOrEmpty(AG_CODEAGENCE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // Looks up the message for the code in the caller's language. The three copies
                // below read element 0, so the lookup is expected to return at least one entry.
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                rt.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                rt.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                rt.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                list.Add(rt);
                return list[0];
            }
            else if (String.IsNullOrEmpty(LG_CODELANGUE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // LG_CODELANGUE is passed to the lookup here even though this branch is reached
                // only when it is empty.
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                rt.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                rt.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                rt.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                list.Add(rt);
                return list[0];
            }
            else if (String.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                rt.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                rt.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                rt.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                list.Add(rt);
                return list[0];
            }
            else if (String.IsNullOrEmpty(SL_VERSIONAPK))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                rt.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                rt.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                rt.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                list.Add(rt);
                return list[0];
            }
            else if (String.IsNullOrEmpty(SL_LOGIN))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                rt.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                rt.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                rt.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                list.Add(rt);
                return list[0];
            }
            else if (String.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                rt.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                rt.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                rt.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                list.Add(rt);
                return list[0];
            }
            else if (String.IsNullOrEmpty(SL_CLESESSION))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                rt.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                rt.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                rt.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                list.Add(rt);
                return list[0];
            }
            #endregion// Gestion du paramétrage.
            else
            {
                // The finally below ends the transaction on every exit from this try, including
                // the early return after a failed session check.
                try
                {
                    /// Récupération des configurations.
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
                    /// Construction du flux d'envoi.
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                    clsDonnee.pvgDemarrerTransaction();
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                    /// Appel de la méthode de validation de la clé de session.
                    clsMiccomptewebResultats = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    // Only the exact uppercase "FALSE" stops the call; any other value lets
                    // processing continue. The validation message is returned as is.
                    if (clsMiccomptewebResultats[0].SL_RESULTAT == "FALSE")
                    {
                        rt.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                        rt.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                        rt.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                        list.Add(rt);
                        return list[0];
                    }
                    // The three movement lists stay separate because they are passed by position
                    // to the business layer as first, second and third argument.
                    List<clsEtatmouvementacomptabiliser> Listclsetatmouvementacomptabiliser1 = new List<clsEtatmouvementacomptabiliser>();
                    List<clsEtatmouvementacomptabiliser> Listclsetatmouvementacomptabiliser2 = new List<clsEtatmouvementacomptabiliser>();
                    List<clsEtatmouvementacomptabiliser> Listclsetatmouvementacomptabiliser3 = new List<clsEtatmouvementacomptabiliser>();
                    List<clsBilletage> Listclsbilletage = new List<clsBilletage>();
                    // A null collection is skipped, so the business layer then receives an empty
                    // list for that position rather than null.
                    if (clsObjetversement.clsEtatmouvementacomptabilisers1 != null)
                    {
                        foreach (var item in clsObjetversement.clsEtatmouvementacomptabilisers1)
                        {
                            clsEtatmouvementacomptabiliser clsetatmouvementacomptabiliser = new clsEtatmouvementacomptabiliser();

                            // The date is parsed only when its text is non-empty; otherwise the
                            // field keeps its default. DateTime.Parse uses the server's current
                            // culture, and text it cannot read throws FormatException. The general
                            // catch below turns that into code "99" with the exception text.
                            if (item.EM_DATEPIECE.ToString() != "") clsetatmouvementacomptabiliser.EM_DATEPIECE = DateTime.Parse(item.EM_DATEPIECE.ToString());
                            clsetatmouvementacomptabiliser.EM_NUMEROSEQUENCE = item.EM_NUMEROSEQUENCE.ToString();
                            clsetatmouvementacomptabiliser.AG_CODEAGENCE = item.AG_CODEAGENCE.ToString();
                            clsetatmouvementacomptabiliser.PV_CODEPOINTVENTE = item.PV_CODEPOINTVENTE.ToString();
                            clsetatmouvementacomptabiliser.MB_IDTIERS = item.MB_IDTIERS.ToString();
                            clsetatmouvementacomptabiliser.CO_CODECOMPTE = item.CO_CODECOMPTE.ToString();
                            clsetatmouvementacomptabiliser.PL_CODENUMCOMPTE = item.PL_CODENUMCOMPTE.ToString();
                            clsetatmouvementacomptabiliser.EM_REFERENCEPIECE = item.EM_REFERENCEPIECE.ToString();
                            clsetatmouvementacomptabiliser.EM_LIBELLEOPERATION = item.EM_LIBELLEOPERATION.ToString();
                            clsetatmouvementacomptabiliser.EM_NOMOBJET = item.EM_NOMOBJET.ToString();
                            clsetatmouvementacomptabiliser.TS_CODETYPESCHEMACOMPTABLE = item.TS_CODETYPESCHEMACOMPTABLE.ToString();
                            clsetatmouvementacomptabiliser.EM_SCHEMACOMPTABLECODE = item.EM_SCHEMACOMPTABLECODE.ToString();
                            clsetatmouvementacomptabiliser.EM_SENSBILLETAGE = item.EM_SENSBILLETAGE.ToString();
                            // double.Parse also follows the current culture, so the decimal
                            // separator in the client's amount must match the server's. An empty
                            // amount leaves EM_MONTANT at its default.
                            if (item.EM_MONTANT.ToString() != "") clsetatmouvementacomptabiliser.EM_MONTANT = double.Parse(item.EM_MONTANT.ToString());
                            clsetatmouvementacomptabiliser.SC_LIGNECACHEE = item.SC_LIGNECACHEE.ToString();
                            clsetatmouvementacomptabiliser.OP_CODEOPERATEUR = item.OP_CODEOPERATEUR.ToString();
                            clsetatmouvementacomptabiliser.EM_NOMTIERS = item.EM_NOMTIERS.ToString();
                            clsetatmouvementacomptabiliser.PI_CODEPIECE = item.PI_CODEPIECE.ToString();
                            clsetatmouvementacomptabiliser.EM_NUMPIECETIERS = item.EM_NUMPIECETIERS.ToString();
                            Listclsetatmouvementacomptabiliser1.Add(clsetatmouvementacomptabiliser);
                        }
                    }

                    // Same field-by-field copy as the first list; these rows go to the business
                    // layer as its second movement list.
                    if (clsObjetversement.clsEtatmouvementacomptabilisers2 != null)
                    {
                        foreach (var item in clsObjetversement.clsEtatmouvementacomptabilisers2)
                        {
                            clsEtatmouvementacomptabiliser clsetatmouvementacomptabiliser = new clsEtatmouvementacomptabiliser();

                            if (item.EM_DATEPIECE.ToString() != "") clsetatmouvementacomptabiliser.EM_DATEPIECE = DateTime.Parse(item.EM_DATEPIECE.ToString());
                            clsetatmouvementacomptabiliser.EM_NUMEROSEQUENCE = item.EM_NUMEROSEQUENCE.ToString();
                            clsetatmouvementacomptabiliser.AG_CODEAGENCE = item.AG_CODEAGENCE.ToString();
                            clsetatmouvementacomptabiliser.PV_CODEPOINTVENTE = item.PV_CODEPOINTVENTE.ToString();
                            clsetatmouvementacomptabiliser.MB_IDTIERS = item.MB_IDTIERS.ToString();
                            clsetatmouvementacomptabiliser.CO_CODECOMPTE = item.CO_CODECOMPTE.ToString();
                            clsetatmouvementacomptabiliser.PL_CODENUMCOMPTE = item.PL_CODENUMCOMPTE.ToString();
                            clsetatmouvementacomptabiliser.EM_REFERENCEPIECE = item.EM_REFERENCEPIECE.ToString();
                            clsetatmouvementacomptabiliser.EM_LIBELLEOPERATION = item.EM_LIBELLEOPERATION.ToString();
                            clsetatmouvementacomptabiliser.EM_NOMOBJET = item.EM_NOMOBJET.ToString();
                            clsetatmouvementacomptabiliser.TS_CODETYPESCHEMACOMPTABLE = item.TS_CODETYPESCHEMACOMPTABLE.ToString();
                            clsetatmouvementacomptabiliser.EM_SCHEMACOMPTABLECODE = item.EM_SCHEMACOMPTABLECODE.ToString();
                            clsetatmouvementacomptabiliser.EM_SENSBILLETAGE = item.EM_SENSBILLETAGE.ToString();
                            if (item.EM_MONTANT.ToString() != "") clsetatmouvementacomptabiliser.EM_MONTANT = double.Parse(item.EM_MONTANT.ToString());
                            clsetatmouvementacomptabiliser.SC_LIGNECACHEE = item.SC_LIGNECACHEE.ToString();
                            clsetatmouvementacomptabiliser.OP_CODEOPERATEUR = item.OP_CODEOPERATEUR.ToString();
                            clsetatmouvementacomptabiliser.EM_NOMTIERS = item.EM_NOMTIERS.ToString();
                            clsetatmouvementacomptabiliser.PI_CODEPIECE = item.PI_CODEPIECE.ToString();
                            clsetatmouvementacomptabiliser.EM_NUMPIECETIERS = item.EM_NUMPIECETIERS.ToString();
                            Listclsetatmouvementacomptabiliser2.Add(clsetatmouvementacomptabiliser);
                        }
                    }

                    // Same copy again, for the third movement list.
                    if (clsObjetversement.clsEtatmouvementacomptabilisers3 != null)
                    {
                        foreach (var item in clsObjetversement.clsEtatmouvementacomptabilisers3)
                        {
                            clsEtatmouvementacomptabiliser clsetatmouvementacomptabiliser = new clsEtatmouvementacomptabiliser();

                            if (item.EM_DATEPIECE.ToString() != "") clsetatmouvementacomptabiliser.EM_DATEPIECE = DateTime.Parse(item.EM_DATEPIECE.ToString());
                            clsetatmouvementacomptabiliser.EM_NUMEROSEQUENCE = item.EM_NUMEROSEQUENCE.ToString();
                            clsetatmouvementacomptabiliser.AG_CODEAGENCE = item.AG_CODEAGENCE.ToString();
                            clsetatmouvementacomptabiliser.PV_CODEPOINTVENTE = item.PV_CODEPOINTVENTE.ToString();
                            clsetatmouvementacomptabiliser.MB_IDTIERS = item.MB_IDTIERS.ToString();
                            clsetatmouvementacomptabiliser.CO_CODECOMPTE = item.CO_CODECOMPTE.ToString();
                            clsetatmouvementacomptabiliser.PL_CODENUMCOMPTE = item.PL_CODENUMCOMPTE.ToString();
                            clsetatmouvementacomptabiliser.EM_REFERENCEPIECE = item.EM_REFERENCEPIECE.ToString();
                            clsetatmouvementacomptabiliser.EM_LIBELLEOPERATION = item.EM_LIBELLEOPERATION.ToString();
                            clsetatmouvementacomptabiliser.EM_NOMOBJET = item.EM_NOMOBJET.ToString();
                            clsetatmouvementacomptabiliser.TS_CODETYPESCHEMACOMPTABLE = item.TS_CODETYPESCHEMACOMPTABLE.ToString();
                            clsetatmouvementacomptabiliser.EM_SCHEMACOMPTABLECODE = item.EM_SCHEMACOMPTABLECODE.ToString();
                            clsetatmouvementacomptabiliser.EM_SENSBILLETAGE = item.EM_SENSBILLETAGE.ToString();
                            if (item.EM_MONTANT.ToString() != "") clsetatmouvementacomptabiliser.EM_MONTANT = double.Parse(item.EM_MONTANT.ToString());
                            clsetatmouvementacomptabiliser.SC_LIGNECACHEE = item.SC_LIGNECACHEE.ToString();
                            clsetatmouvementacomptabiliser.OP_CODEOPERATEUR = item.OP_CODEOPERATEUR.ToString();
                            clsetatmouvementacomptabiliser.EM_NOMTIERS = item.EM_NOMTIERS.ToString();
                            clsetatmouvementacomptabiliser.PI_CODEPIECE = item.PI_CODEPIECE.ToString();
                            clsetatmouvementacomptabiliser.EM_NUMPIECETIERS = item.EM_NUMPIECETIERS.ToString();
                            Listclsetatmouvementacomptabiliser3.Add(clsetatmouvementacomptabiliser);
                        }
                    }

                    // Copies the note and coin breakdown. Each entry gives a denomination code
                    // with quantities in and out for a piece and sequence.
                    if (clsObjetversement.clsBilletages != null)
                    {
                        foreach (var item in clsObjetversement.clsBilletages)
                        {
                            clsBilletage clsbilletage = new clsBilletage();
                            clsbilletage.AG_CODEAGENCE = item.AG_CODEAGENCE.ToString();
                            if (item.MC_DATEPIECE.ToString() != "") clsbilletage.MC_DATEPIECE = DateTime.Parse(item.MC_DATEPIECE.ToString());
                            clsbilletage.MC_NUMPIECE = item.MC_NUMPIECE.ToString();
                            clsbilletage.BI_NUMPIECE = item.BI_NUMPIECE.ToString();
                            clsbilletage.BI_NUMSEQUENCE = item.BI_NUMSEQUENCE.ToString();
                            clsbilletage.MC_NUMSEQUENCE = item.MC_NUMSEQUENCE.ToString();
                            clsbilletage.CB_CODECOUPURE = item.CB_CODECOUPURE.ToString();
                            clsbilletage.PL_CODENUMCOMPTE = item.PL_CODENUMCOMPTE.ToString();
                            // Quantities are parsed with int.Parse only when non-empty; text
                            // outside the Int32 range throws OverflowException, which also ends in
                            // the general catch.
                            if (item.BI_QUANTITEENTREE.ToString() != "") clsbilletage.BI_QUANTITEENTREE = int.Parse(item.BI_QUANTITEENTREE.ToString());
                            if (item.BI_QUANTITESORTIE.ToString() != "") clsbilletage.BI_QUANTITESORTIE = int.Parse(item.BI_QUANTITESORTIE.ToString());
                            clsbilletage.TYPEOPERATION = item.TYPEOPERATION.ToString();

                            Listclsbilletage.Add(clsbilletage);
                        }
                    }


					string NumberBordereau = "";
                    // The business layer writes all movements and the breakdown and returns a slip
                    // number as text.
                    NumberBordereau = clsTontinewebWSBLL.pvgAjouterComptabilisation(clsDonnee, Listclsetatmouvementacomptabiliser1, Listclsetatmouvementacomptabiliser2, Listclsetatmouvementacomptabiliser3, Listclsbilletage,clsObjetEnvoi);
                   
                    // Only the exact empty string counts as "nothing recorded"; any other returned
                    // value, null included, is reported as success.
                    if(NumberBordereau!="")
                    {
						// A new clsResultat is built so the success reply carries only the slip
						// number and the success fields set here.
						rt = new clsResultat();                       
                        rt.SL_NUMEROBORDERAU = NumberBordereau;
                        rt.SL_CODEMESSAGE = "00";
                        rt.SL_RESULTAT = "TRUE";
                        rt.SL_MESSAGE = "Opération réalisée avec succès !!!";
                        list.Add(rt);
                    }
                    else
                    { 
                        // An empty slip number gives code "99" with FALSE, using the same result
                        // object that is still otherwise unset.
                        rt.SL_CODEMESSAGE = "99";
                        rt.SL_RESULTAT = "FALSE";
                        rt.SL_MESSAGE = "Aucun enregistrement trouvé !!!";
                        list.Add(rt);
                    }
                }
                catch (SqlException ex)
                {
                    rt.SL_CODEMESSAGE = "99";
                    rt.SL_RESULTAT = "FALSE";
                    rt.SL_MESSAGE = ex.Message + " !!!";
                    list.Add(rt);
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                }
                catch (Exception ex)
                {
                    rt.SL_CODEMESSAGE = "99";
                    rt.SL_RESULTAT = "FALSE";
                    rt.SL_MESSAGE = ex.Message + " !!!";
                    list.Add(rt);
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                }
                finally
                {
                    // Passes the negation of clsObjetRetour.OR_BOOLEEN to pvgTerminerTransaction.
                    // It runs after success, after either catch and after the early session-check
                    // return.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }
                // The try adds one result as its last step, or a catch adds one, so element 0
                // always exists here.
                return list[0];
            }
        }

        /// <summary>
        /// Returns one clsMiccomptewebUserLogin for an image request. After the parameter checks it
        /// opens a transaction and returns the first element the business layer's
        /// pvgDownloadPhotoSignature yields for NOMIMAGE and TYPEOPERATION.
        /// </summary>
        public clsMiccomptewebUserLogin pvgDownloadPhotoSignature(string DATEJOURNEE, string NOMIMAGE, string TYPEOPERATION, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            List<clsMiccomptewebResultat> clsMiccomptewebResultats = new List<clsMiccomptewebResultat>();

            bool boolErreurExecution = false;
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            List<clsMiccomptewebUserLogin> clsMiccomptewebUserLogins = new List<clsMiccomptewebUserLogin>();
            
            // The caller's language is replaced with "fr", so every message lookup and the
            // business call below use French whatever the client sent.
            LG_CODELANGUE = "fr";

            #region Gestion du paramétrage.

            // The checks run in this order: language, MAC address, image name, operation type,
            // then the allowed operation values. The first failure returns a single message entry
            // without opening a transaction.
            if (String.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new clsMiccomptewebUserLogin();
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                clsMiccomptewebUserLogin.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsMiccomptewebUserLogin.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsMiccomptewebUserLogin.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsMiccomptewebUserLogins.Add(clsMiccomptewebUserLogin);
                return clsMiccomptewebUserLogins[0];
            }
            else if (String.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new clsMiccomptewebUserLogin();
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsMiccomptewebUserLogin.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsMiccomptewebUserLogin.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsMiccomptewebUserLogin.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsMiccomptewebUserLogins.Add(clsMiccomptewebUserLogin);
                return clsMiccomptewebUserLogins[0];
            }
            else if (String.IsNullOrEmpty(NOMIMAGE))
            {
                clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new clsMiccomptewebUserLogin();
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0264", "01");
                clsMiccomptewebUserLogin.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsMiccomptewebUserLogin.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsMiccomptewebUserLogin.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsMiccomptewebUserLogins.Add(clsMiccomptewebUserLogin);
                return clsMiccomptewebUserLogins[0];
            }
            else if (String.IsNullOrEmpty(TYPEOPERATION))
            {
                clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new clsMiccomptewebUserLogin();
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                clsMiccomptewebUserLogin.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsMiccomptewebUserLogin.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsMiccomptewebUserLogin.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsMiccomptewebUserLogins.Add(clsMiccomptewebUserLogin);
                return clsMiccomptewebUserLogins[0];
            }
            else if (TYPEOPERATION!="01" && TYPEOPERATION!="02")
            {
                clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new clsMiccomptewebUserLogin();
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0034", "01");
                clsMiccomptewebUserLogin.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsMiccomptewebUserLogin.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsMiccomptewebUserLogin.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsMiccomptewebUserLogins.Add(clsMiccomptewebUserLogin);
                return clsMiccomptewebUserLogins[0];
            }
            #endregion// Gestion du paramétrage.
            else
            {
                try
                {
                    /// Récupération des configurations.
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
                    /// Construction du flux d'envoi.
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                    clsDonnee.pvgDemarrerTransaction();
                    // The business layer's list becomes the reply as is, so the caller receives
                    // its first element.
                    clsMiccomptewebUserLogins = clsTontinewebWSBLL.pvgDownloadPhotoSignature(clsDonnee, NOMIMAGE, TYPEOPERATION, LG_CODELANGUE);
                }
                catch (SqlException ex)
                {
                    // On failure the list is still the empty one created at the start, so this
                    // FALSE entry with the exception text becomes element 0. No SL_CODEMESSAGE is
                    // set here.
                    clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new clsMiccomptewebUserLogin();
                    clsMiccomptewebUserLogin.SL_RESULTAT = "FALSE";
                    clsMiccomptewebUserLogin.SL_MESSAGE = ex.Message;
                    clsMiccomptewebUserLogins.Add(clsMiccomptewebUserLogin);
                    boolErreurExecution = true;
                }
                catch (Exception ex)
                {
                    clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new clsMiccomptewebUserLogin();
                    clsMiccomptewebUserLogin.SL_RESULTAT = "FALSE";
                    clsMiccomptewebUserLogin.SL_MESSAGE = ex.Message;
                    clsMiccomptewebUserLogins.Add(clsMiccomptewebUserLogin);
                    boolErreurExecution = true;
                }
                finally
                {
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);

                }
                // This indexing is outside the try. An empty list from a successful business call
                // therefore reaches the caller as ArgumentOutOfRangeException instead of a FALSE
                // entry.
                return clsMiccomptewebUserLogins[0];
            }
        }

        #region CINETPAY
        /// <summary>
        /// Logs in to CinetPay with the API key and password and returns the parsed reply as a
        /// one-element list. Any failure, including an HTTP error status or a parse error, returns
        /// an empty list instead.
        /// </summary>
        public List<clsCinetpay> pvgDemendetoken(clsCinetpaytoken clsCinetpaytoken)
        {
            // Déclarations des variables.			
            clsCinetpay clsCinetpay = new clsCinetpay();
            List<clsCinetpay> clsCinetpays = new List<clsCinetpay>();
            try
            {
                // The relative path is appended directly to the URLCINETPAY setting, so that
                // setting must end with a slash.
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["URLCINETPAY"] + "auth/login?lang=fr");
                StringBuilder param = new StringBuilder();
                // Both values are URL-encoded into a form body; the body ends with a trailing "&"
                // after the password.
                param.Append("apikey=" + HttpUtility.UrlEncode(clsCinetpaytoken.Apikey) + "&");
                param.Append("password=" + HttpUtility.UrlEncode(clsCinetpaytoken.Password) + "&");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                // ContentLength is set from the character count. This matches the byte count only
                // because URL-encoded text is pure ASCII and StreamWriter writes UTF-8 without a
                // BOM. Adding unencoded non-ASCII text would make the length wrong, and the write
                // would then fail.
                httpWebRequest.ContentLength = param.Length;
                // This property is process-wide, so it also affects other requests made through
                // ServicePointManager. It is set before GetRequestStream opens the connection, so
                // this request uses TLS 1.2.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // Disposing the writer closes the request stream, which has to happen before
                // GetResponse is called.
                using (StreamWriter requestWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    requestWriter.Write(param);
                }

                // GetResponse throws WebException for error status codes, so an error body is
                // never deserialized and control goes to the catch.
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                var result = new StreamReader(httpResponse.GetResponseStream()).ReadToEnd();
                httpResponse.Close();
                // The whole body is read into one clsCinetpay, and the list always holds either
                // that single object or nothing.
                clsCinetpay = JsonConvert.DeserializeObject<clsCinetpay>(result);
                clsCinetpays.Add(clsCinetpay);
            }

            catch (Exception ex)
            {
                // The message is kept only in a local variable, so the caller cannot tell why the
                // list is empty.
                string ERREUR = ex.Message;
            }
            return clsCinetpays;

        }

        /// <summary>
        /// Registers the given contacts with CinetPay using the token from clsDataTokens and
        /// returns the parsed reply as a one-element list, or an empty list on any failure.
        /// </summary>
        public List<clsDataContact> pvgAddContact(List<clsCinetpayContact> listclsCinetpayContact, clsDataToken clsDataTokens)
        {
            // Déclarations des variables.			
            clsDataContact clsDataContact = new clsDataContact();
            List<clsDataContact> clsDataContacts = new List<clsDataContact>();
            try
            {
                string token = clsDataTokens.token;
                // The token goes into the query string as is, without URL encoding.
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["URLCINETPAY"] + "transfer/contact?token=" + token + "&lang=fr");
                StringBuilder param = new StringBuilder();
                // The whole contact list is serialized to one JSON array and sent URL-encoded as
                // the single form field "data".
                string contactData = JsonConvert.SerializeObject(listclsCinetpayContact);
                param.Append("data=" + HttpUtility.UrlEncode(contactData));
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                // Character count equals byte count here for the same reason as in the token
                // request: the body is ASCII after URL encoding.
                httpWebRequest.ContentLength = param.Length;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                using (StreamWriter requestWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    requestWriter.Write(param);
                }

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                var result = new StreamReader(httpResponse.GetResponseStream()).ReadToEnd();
                httpResponse.Close();
                string correctedData = result;
                // Every "[[" and "]]" in the reply is collapsed to a single bracket before it is
                // read into clsDataContact. For example, "[[{…}]]" becomes "[{…}]". The
                // replacement applies to all occurrences in the text, not only the outer ones.
                correctedData = correctedData.Replace("[[", "[");
                correctedData = correctedData.Replace("]]", "]");
                clsDataContact = JsonConvert.DeserializeObject<clsDataContact>(correctedData);
                clsDataContacts.Add(clsDataContact);
            }

            catch (Exception ex)
            {
                // Failures are swallowed as in the token request; an empty list means the call or
                // the parsing failed.
                string ERREUR = ex.Message;
            }
            return clsDataContacts;

        }

        /// <summary>
        /// Sends money to the listed contacts with the token from clsDataTokens and returns the
        /// parsed reply as a one-element list, or an empty list on any failure.
        /// </summary>
        public List<clsDataTransferts> pvgAddTransfert(List<clsCinetpayMoneyContac> ListclsCinetpayMoneyContac, clsDataToken clsDataTokens)
        {
            // Déclarations des variables.			
            clsDataTransferts clsDataTransfert = new clsDataTransferts();
            List<clsDataTransferts> clsDataTransferts = new List<clsDataTransferts>();
            try
            {
                string token = clsDataTokens.token;
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["URLCINETPAY"] + "transfer/money/send/contact?token=" + token + "&lang=fr");
                StringBuilder param = new StringBuilder();
                // The transfer list is serialized to JSON and posted URL-encoded as the single
                // "data" field, like the contact call.
                string contactData = JsonConvert.SerializeObject(ListclsCinetpayMoneyContac);
                param.Append("data=" + HttpUtility.UrlEncode(contactData));
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.ContentLength = param.Length;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                using (StreamWriter requestWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    requestWriter.Write(param);
                }
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                var result = new StreamReader(httpResponse.GetResponseStream()).ReadToEnd();
                httpResponse.Close();
                string correctedData = result;
                // The same bracket flattening as the contact call is applied before the reply is
                // read into clsDataTransferts.
                correctedData = correctedData.Replace("[[", "[");
                correctedData = correctedData.Replace("]]", "]");
                clsDataTransfert = JsonConvert.DeserializeObject<clsDataTransferts>(correctedData);
                clsDataTransferts.Add(clsDataTransfert);
            }
            catch (Exception ex)
            {
                string ERREUR = ex.Message;
            }
            return clsDataTransferts;

        }
        /// <summary>
        /// Reads the CinetPay transfer balance with a GET that has no body. It returns the parsed
        /// object, or null when the request or the parsing fails, so callers must check for null.
        /// </summary>
        private clsSoldecompteTransfertCinetpay pvgSOLDE_COMPTE_TRANSFERT_CINET_PAY(string token)
        {
            // Déclarations des variables.
            clsSoldecompteTransfertCinetpay clsSoldecompteTransfertCinetpay = null;
            try
            {
                // The token goes unencoded into the query string, after the path appended to the
                // URLCINETPAY setting.
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["URLCINETPAY"] + "transfer/check/balance?token=" + token + "&lang=fr");
                httpWebRequest.Method = "GET";
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                var result = new StreamReader(httpResponse.GetResponseStream()).ReadToEnd();
                httpResponse.Close();
                // Only a successful response reaches this line; on an error status GetResponse has
                // already thrown and the variable stays null.
                clsSoldecompteTransfertCinetpay = JsonConvert.DeserializeObject<clsSoldecompteTransfertCinetpay>(result);
            }
            catch (Exception ex)
            {
                string ERREUR = ex.Message;
            }
            return clsSoldecompteTransfertCinetpay;
        }
        #endregion


    }
}
