using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Threading;
using TontineMobile.BOJ;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;




namespace TontineMobile.WCF
{
    /// <summary>
    /// Source Code  pour ITontinewebClasse. 
    /// </summary>
    public partial class TontinewebClasse : ITontinewebClasse
    {





        #region - Operations -

        /// <summary>
        /// Ceci est l'operation pvgUserTransactionClient - que le service WCF pourrait/pourra exposer.
        /// </summary>
        public List<clsTontinewebUserTransaction> pvgUserTransactionClient(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string OP_CODEOPERATEUR, string CL_IDCLIENT, string MB_IDTIERS, string MC_DATEPIECE1, string MC_DATEPIECE2, string MC_NBRELIGNE, string CT_IDCARTE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            //objtransaction
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            // Parameters are checked in a fixed order and the first failure wins. Each failure
            // returns a list holding one clsTontinewebUserTransaction whose code, result and
            // message come from TabRes[0]. OE_D and OE_X of this object are read from AppSettings
            // only in the last branch, so every check above copies OE_D before that load.
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();




            //liste des arguments à retourner des transactions
            List<clsTontinewebUserTransaction> TabUsertransaction = new List<clsTontinewebUserTransaction>();
            //classe des argument à erourner des transactions
            clsTontinewebUserTransaction Usertransaction = new clsTontinewebUserTransaction();



            //liste des parametre à retourner d'erreur
            List<clsMiccomptewebResultat> TabRes = new List<clsMiccomptewebResultat>();


            //check


            //extraction de la liste des parametres
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                //création de la classe
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();


                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                // Relies on pvgMobileSystemeException returning at least one element; an empty
                // list would throw on TabRes[0]. The same empty-language check gives MSB0001 in
                // pvgBrouillard.
                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                // Only code, result and message are copied; the other fields of the returned
                // element keep their defaults.
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                TabUsertransaction.Add(Usertransaction);


                //retourné la liste à vide
                return TabUsertransaction;
            }
            //extraction de la liste des parametres
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                //création de la classe
                clsClient clsClient = new clsClient();


                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                // OS_MACADRESSE is required up front because the licence check later is made
                // against it.
                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                TabUsertransaction.Add(Usertransaction);


                //retourné la liste à vide
                return TabUsertransaction;
            }
            //extraction de la liste des parametres
            else if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                //création de la classe
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();


                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;




                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                TabUsertransaction.Add(Usertransaction);


                //retourné la liste des erreurs
                return TabUsertransaction;
            }
            //extraction de la liste des parametres
            else if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                //création de la classe
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();


                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;




                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0027", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                TabUsertransaction.Add(Usertransaction);


                //retourné la liste des erreurs
                return TabUsertransaction;
            }
            //extraction de la liste des parametres
            else if ((string.IsNullOrEmpty(OP_CODEOPERATEUR)) && (string.IsNullOrEmpty(CL_IDCLIENT)) && (string.IsNullOrEmpty(MB_IDTIERS)))
            {
                //création de la classe
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();


                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;




                // MSB0028 is returned only when all three identifiers are empty; any one of
                // OP_CODEOPERATEUR, CL_IDCLIENT or MB_IDTIERS is enough to pass.
                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0028", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                TabUsertransaction.Add(Usertransaction);


                //retourné la liste des erreurs
                return TabUsertransaction;
            }
            //extraction de la liste des parametres
            else if (string.IsNullOrEmpty(CL_CODECLIENT))
            {
                //création de la classe
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();


                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;




                // CL_CODECLIENT is required even when an identifier above is given, since the
                // account lookup is keyed on agency and client code.
                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0155", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                TabUsertransaction.Add(Usertransaction);


                //retourné la liste des erreurs
                return TabUsertransaction;
            }
            else if (string.IsNullOrEmpty(CT_IDCARTE))
            {
                //création de la classe
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();


                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();



                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;




                // CT_IDCARTE must be present; it is handed unchanged to pvgUserTransaction.
                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0257", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                TabUsertransaction.Add(Usertransaction);


                //retourné la liste des erreurs
                return TabUsertransaction;
            }
            else
            {
                // A client code for which isDigit holds is zero-padded to eight digits, e.g.
                // "1234" becomes "00001234"; a code longer than eight digits keeps its length.
                // This runs before the account lookup and the final load, so both see the padded
                // value.
                if (clsChaineCaractere.ClasseChaineCaractere.isDigit(CL_CODECLIENT))
                    CL_CODECLIENT = String.Format("{0:00000000}", double.Parse(CL_CODECLIENT));

                //extraction de la liste des parametres
                if (string.IsNullOrEmpty(MC_DATEPIECE1))
                {
                    //création de la classe d'accès métier
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                    //assignation du cryptage
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;




                    // Presence of both dates is checked before their format, so an empty date
                    // reports MSB0030 or MSB0031 instead of a format error.
                    TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0030", "01");




                    //enregistrement
                    Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                    Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                    Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;


                    //retourné la liste des erreurs
                    TabUsertransaction.Add(Usertransaction);
                    return TabUsertransaction;
                }
                else if (string.IsNullOrEmpty(MC_DATEPIECE2))
                {
                    //création de la classe d'accès métier
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                    //assignation du cryptage
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;




                    TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0031", "01");




                    //enregistrement
                    Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                    Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                    Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;


                    //retourné la liste des erreurs
                    TabUsertransaction.Add(Usertransaction);
                    return TabUsertransaction;
                }
                else if (!(WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(MC_DATEPIECE1)))
                {
                    //création de la classe d'accès métier
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();


                    //assignation du cryptage
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                    // Each date must pass pvgTestSiDate1: MSB0032 for the first, MSB0033 for the
                    // second. The two dates are not compared with each other here.
                    TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0032", "01");




                    //enregistrement
                    Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                    Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                    Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;


                    //retourné la liste des erreurs
                    TabUsertransaction.Add(Usertransaction);
                    return TabUsertransaction;
                }
                else if (!(WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(MC_DATEPIECE2)))
                {
                    //création de la classe d'accès métier
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();


                    //assignation du cryptage
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                    TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0033", "01");




                    //enregistrement
                    Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                    Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                    Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;


                    //retourné la liste des erreurs
                    TabUsertransaction.Add(Usertransaction);
                    return TabUsertransaction;
                }
                else if (clsChaineCaractere.ClasseChaineCaractere.isLetter(MC_NBRELIGNE))
                {
                    //création de la classe d'accès métier
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();


                    //assignation du cryptage
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                    // Letters, an empty value and "0" in MC_NBRELIGNE all yield the same MSB0007,
                    // so the caller cannot tell them apart by code.
                    TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0007", "01");




                    //enregistrement
                    Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                    Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                    Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;


                    //retourné la liste des erreurs
                    TabUsertransaction.Add(Usertransaction);
                    return TabUsertransaction;
                }
                else if (string.IsNullOrEmpty(MC_NBRELIGNE))
                {
                    //création de la classe d'accès métier
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();


                    //assignation du cryptage
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                    TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0007", "01");




                    //enregistrement
                    Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                    Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                    Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;


                    //retourné la liste des erreurs
                    TabUsertransaction.Add(Usertransaction);
                    return TabUsertransaction;
                }
                else if (MC_NBRELIGNE == "0")
                {
                    //création de la classe d'accès métier
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();


                    //assignation du cryptage
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                    // The comparison is on the text, so "00" is not caught here and would reach
                    // Int32.Parse as zero.
                    TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0007", "01");




                    //enregistrement
                    Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                    Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                    Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;


                    //retourné la liste des erreurs
                    TabUsertransaction.Add(Usertransaction);
                    return TabUsertransaction;
                }
                else if (string.IsNullOrEmpty(SL_LOGIN))
                {
                    //création de la classe d'accès métier
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();


                    //assignation du cryptage
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                    // Login, password and session key are only checked for presence here; whether
                    // they match is decided later by pvgValidationdelaCledeSession.
                    TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");




                    //enregistrement
                    Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                    Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                    Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;


                    //retourné la liste des erreurs
                    TabUsertransaction.Add(Usertransaction);
                    return TabUsertransaction;
                }
                else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
                {
                    //création de la classe d'accès métier
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();


                    //assignation du cryptage
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                    TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");




                    //enregistrement
                    Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                    Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                    Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;


                    //retourné la liste des erreurs
                    TabUsertransaction.Add(Usertransaction);
                    return TabUsertransaction;
                }
                else if (string.IsNullOrEmpty(SL_CLESESSION))
                {
                    //création de la classe d'accès métier
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();


                    //assignation du cryptage
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;




                    TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");




                    //enregistrement
                    Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                    Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                    Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;


                    //retourné la liste des erreurs
                    TabUsertransaction.Add(Usertransaction);
                    return TabUsertransaction;
                }
                else
                {
                    // Filled from the account lookup below; stays empty when no account is found.
                    string pvgCOMPTE = String.Empty;

                    //liste des comptes
                    List<clsMiccompte> lstMiccompte = new List<clsMiccompte>();

                    //création de la classe d'envoie
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    // A key missing from AppSettings yields null here.
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    //assignation du cryptage
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // Both are set before the account lookup and before the transaction starts, so
                    // every later call uses them.
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

                    // This lookup runs before the try, so an exception thrown here is not turned
                    // into a FALSE element and reaches the caller. It receives the padded client
                    // code.
                    lstMiccompte = clsTontinewebWSBLL.pvgSelectPourReleveCompte(clsDonnee, new string[] { AG_CODEAGENCE, CL_CODECLIENT });

                    //extraction des paramteres
                    foreach (clsMiccompte item in lstMiccompte)
                    {
                        // Only the last account's CO_CODECOMPTE is kept. With no rows pvgCOMPTE
                        // stays empty, and with several rows the earlier codes are overwritten:
                        // rows with codes A then B give B.
                        pvgCOMPTE = item.CO_CODECOMPTE;
                    }

                    // With no account the session is validated first, so an invalid session is
                    // reported instead of the missing account. MSB0278 is returned only when that
                    // check answers TRUE.
                    if (String.IsNullOrEmpty(pvgCOMPTE))
                    {
                        //création de la classe d'accès métier
                        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();


                        //assignation du cryptage
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;




                        //Sans session valide, le refus de la session plutot que l'absence de compte
                        TabRes = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "01");
                        // Only the exact string "TRUE" swaps in MSB0278; any other answer, such as
                        // "FALSE", is returned as it came.
                        if (TabRes[0].SL_RESULTAT == "TRUE")
                            TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0278", "01");




                        //enregistrement
                        Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                        Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                        Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;


                        //retourné la liste des erreurs
                        TabUsertransaction.Add(Usertransaction);
                        return TabUsertransaction;
                    }


                    // Anything thrown inside, including Int32.Parse on an MC_NBRELIGNE that is not
                    // a valid integer, ends as one element with SL_RESULTAT "FALSE" and the
                    // exception text; SL_CODEMESSAGE is left unset in that case.
                    try
                    {
                        // The transaction is opened inside the try so the finally always ends it,
                        // including after the session and licence early returns below.
                        clsDonnee.pvgDemarrerTransaction();


                        //création de la classe d'accès métier
                        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();


                        //vérification de la connexion
                        TabRes = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "01");



                        // Only the exact "FALSE" stops here; the early return still runs the
                        // finally, which ends the transaction.
                        if (TabRes[0].SL_RESULTAT == "FALSE")
                        {
                            //enregistrement
                            Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                            Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                            Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                            TabUsertransaction.Add(Usertransaction);


                            //retourné la liste à vide
                            return TabUsertransaction;
                        }

                        //vérification de la licence
                        TabRes = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "02");


                        // The licence for OS_MACADRESSE is checked only after the session passes,
                        // so a bad session is reported ahead of a bad licence.
                        if (TabRes[0].SL_RESULTAT == "FALSE")
                        {
                            //enregistrement
                            Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                            Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                            Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                            TabUsertransaction.Add(Usertransaction);


                            //retourné la liste à vide
                            return TabUsertransaction;
                        }

                        //chargement
                        TabUsertransaction = clsTontinewebWSBLL.pvgUserTransaction(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, OP_CODEOPERATEUR, CL_IDCLIENT, MB_IDTIERS, CL_CODECLIENT, pvgCOMPTE, MC_DATEPIECE1, MC_DATEPIECE2, Int32.Parse(MC_NBRELIGNE), CT_IDCARTE);
                    }
                    catch (SqlException ex)
                    {
                        //enregistrement
                        Usertransaction.SL_RESULTAT = "FALSE";
                        // SqlException and any other exception are handled alike.
                        // TabUsertransaction is still the empty list here, because the load
                        // assignment only happens when the call returns, so the result holds just
                        // this element.
                        Usertransaction.SL_MESSAGE = ex.Message;

                        //retourné la liste à vide
                        TabUsertransaction.Add(Usertransaction);
                    }
                    catch (Exception ex)
                    {
                        //enregistrement
                        Usertransaction.SL_RESULTAT = "FALSE";
                        Usertransaction.SL_MESSAGE = ex.Message;

                        //retourné la liste à vide
                        TabUsertransaction.Add(Usertransaction);
                    }
                    finally
                    {
                        // clsObjetRetour is never assigned after its construction in this method,
                        // so the flag passed here depends only on the initial OR_BOOLEEN and is
                        // the same after a successful load, an early return or an exception.
                        clsDonnee.pvgTerminerTransaction(clsObjetRetour.OR_BOOLEEN == false);
                    }
                    // Returns either the list loaded by pvgUserTransaction or the single error
                    // element added in a catch.
                    return TabUsertransaction;
                }
            }
        }



        /// <summary>
        /// Same validation pattern as pvgUserTransactionClient but with DATEJOURNEE as the only
        /// date; the session is validated with "03" instead of "01", then the licence, then
        /// pvgBrouillard loads the entries.
        /// </summary>
        public List<clsTontinewebUserTransaction> pvgBrouillard(string DATEJOURNEE, string AG_CODEAGENCE, string OP_CODEOPERATEUR, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            //objtransaction
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();





            //liste des tontines à retourner
            List<clsTontinewebUserTransaction> TabUsertransaction = new List<clsTontinewebUserTransaction>();
            //classe des tontines à retourner
            clsTontinewebUserTransaction Usertransaction = new clsTontinewebUserTransaction();



            //liste des parametre à retourner d'erreur
            List<clsMiccomptewebResultat> TabRes = new List<clsMiccomptewebResultat>();

            //culture fr-FR pour les dates
            CultureInfo culture = new CultureInfo("fr-FR");
            // Sets fr-FR on the current thread and does not restore it, so any culture-dependent
            // parsing or formatting that follows on this thread, in this call or later work, uses
            // fr-FR.
            Thread.CurrentThread.CurrentCulture = culture;



            //check


            //extraction de la liste des parametres
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                //création de la classe
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();




                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                // Empty LG_CODELANGUE gives MSB0001 here but MSB0255 in pvgUserTransactionClient.
                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                TabUsertransaction.Add(Usertransaction);

                //retourné la liste à vide
                return TabUsertransaction;
            }
            //extraction de la liste des parametres
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                //création de la classe
                clsClient clsClient = new clsClient();




                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                TabUsertransaction.Add(Usertransaction);

                //retourné la liste à vide
                return TabUsertransaction;
            }
            //extraction de la liste des parametres
            else if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                //création de la classe
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();




                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                TabUsertransaction.Add(Usertransaction);

                //retourné la liste à vide
                return TabUsertransaction;
            }
            //extraction de la liste des parametres
            else if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                //création de la classe
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();




                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0027", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                TabUsertransaction.Add(Usertransaction);

                //retourné la liste à vide
                return TabUsertransaction;
            }
            //extraction de la liste des parametres
            else if (string.IsNullOrEmpty(OP_CODEOPERATEUR))
            {
                //création de la classe
                clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();




                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                // Here OP_CODEOPERATEUR alone is required; pvgUserTransactionClient accepts a
                // client or tier identifier instead.
                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0028", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                TabUsertransaction.Add(Usertransaction);

                //retourné la liste à vide
                return TabUsertransaction;
            }
            //extraction de la liste des parametres
            else if (string.IsNullOrEmpty(DATEJOURNEE))
            {
                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                // Empty DATEJOURNEE is reported with MSB0030, before its format is looked at.
                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0030", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;

                //retourné la liste à vide
                TabUsertransaction.Add(Usertransaction);
                return TabUsertransaction;
            }
            else if (string.IsNullOrEmpty(DATEJOURNEE))
            {
                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0031", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;

                //retourné la liste à vide
                TabUsertransaction.Add(Usertransaction);
                return TabUsertransaction;
            }
            else if (!(WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE)))
            {
                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();


                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                // DATEJOURNEE must pass pvgTestSiDate1; failure gives MSB0032.
                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0032", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;

                //retourné la liste à vide
                TabUsertransaction.Add(Usertransaction);
                return TabUsertransaction;
            }
            else if (!(WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE)))
            {
                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();


                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;



                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0033", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;

                //retourné la liste à vide
                TabUsertransaction.Add(Usertransaction);
                return TabUsertransaction;
            }
            else if (string.IsNullOrEmpty(SL_LOGIN))
            {
                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;




                // Login, password and session key are only checked for presence; their validity is
                // decided by pvgValidationdelaCledeSession below.
                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;


                //retourné la liste des erreurs
                TabUsertransaction.Add(Usertransaction);
                return TabUsertransaction;
            }
            else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;




                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;


                //retourné la liste des erreurs
                TabUsertransaction.Add(Usertransaction);
                return TabUsertransaction;
            }
            else if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                //création de la classe d'accès métier
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();




                //assignation du cryptage
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;




                TabRes = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");




                //enregistrement
                Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;


                //retourné la liste des erreurs
                TabUsertransaction.Add(Usertransaction);
                return TabUsertransaction;
            }
            else
            {
                // Configuration loading and everything after it run inside the try, so any failure
                // from here on becomes a FALSE element.
                try
                {
                    //création de la classe d'envoie
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    //assignation du cryptage
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;



                    // Opened after the key and user are set; the finally below ends it on every
                    // path, including the early returns.
                    clsDonnee.pvgDemarrerTransaction();


                    //création de la classe d'accès métier
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();



                    //vérification de la connexion
                    TabRes = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03"); ;


                    // Only the exact "FALSE" stops here; the session is validated with "03", where
                    // pvgUserTransactionClient uses "01".
                    if (TabRes[0].SL_RESULTAT == "FALSE")
                    {
                        //enregistrement
                        Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                        Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                        Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                        TabUsertransaction.Add(Usertransaction);


                        //retourné la liste à vide
                        return TabUsertransaction;
                    }

                    //vérification de la licence
                    TabRes = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "02");


                    // The licence is checked only after the session passes, so a bad session is
                    // reported first.
                    if (TabRes[0].SL_RESULTAT == "FALSE")
                    {
                        //enregistrement
                        Usertransaction.SL_CODEMESSAGE = TabRes[0].SL_CODEMESSAGE;
                        Usertransaction.SL_RESULTAT = TabRes[0].SL_RESULTAT;
                        Usertransaction.SL_MESSAGE = TabRes[0].SL_MESSAGE;
                        TabUsertransaction.Add(Usertransaction);


                        //retourné la liste à vide
                        return TabUsertransaction;
                    }

                    //chargement
                    TabUsertransaction = clsTontinewebWSBLL.pvgBrouillard(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, OP_CODEOPERATEUR, DATEJOURNEE);
                }
                catch (SqlException ex)
                {
                    //enregistrement
                    Usertransaction.SL_RESULTAT = "FALSE";
                    // SqlException and any other exception are handled alike; TabUsertransaction
                    // is still empty here, so the result holds only this element with no
                    // SL_CODEMESSAGE.
                    Usertransaction.SL_MESSAGE = ex.Message;

                    //retourné la liste à vide
                    TabUsertransaction.Add(Usertransaction);
                }
                catch (Exception ex)
                {
                    //enregistrement
                    Usertransaction.SL_RESULTAT = "FALSE";
                    Usertransaction.SL_MESSAGE = ex.Message;

                    //retourné la liste à vide
                    TabUsertransaction.Add(Usertransaction);
                }
                finally
                {
                    // clsObjetRetour is not assigned after construction, so the flag passed is the
                    // same whether the load succeeded, returned early or threw.
                    clsDonnee.pvgTerminerTransaction(clsObjetRetour.OR_BOOLEEN == false);
                }
                // Returns either the list loaded by pvgBrouillard or the single error element
                // added in a catch.
                return TabUsertransaction;
            }
        }


        #endregion - Operations -

    }
}
