/*
 * Implements three service operations and one static helper. Each operation checks its string
 * arguments in a fixed order and answers the first missing or invalid one with a single error row,
 * filled mostly from pvgMobileSystemeException using a message code and the caller's language.
 * When every check passes, the operation opens a transaction on the shared clsDonnee object,
 * authenticates the caller and hands the real work to clsTontinewebWSBLL. A finally block then
 * calls pvgTerminerTransaction; in two of the operations the flag it receives depends on whether
 * the first result row reports FALSE. The static helper reports whether any network adapter is
 * connected, using WinForms and WMI.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Configuration;
using System.Management;

namespace TontineMobile.WCF
{
public partial class TontinewebClasse : ITontinewebClasse
{


    /// <summary>
    /// Returns the clsNumeroMobileMappe rows for an agency, saver and operation type, or a one-row
    /// list explaining the refusal. Checks run in this order: version, language, MAC address,
    /// agency, operation type, login, password, session key. A request missing several fields
    /// reports only the first one, so an empty version together with an empty language yields the
    /// MSB0001 row.
    /// </summary>
    public List<TontineMobile.BOJ.clsNumeroMobileMappe> pvgListeCodeSigUtilise(  string LG_CODELANGUE, string AG_CODEAGENCE, string EJ_CODEEPARGNANTJOURNALIER,
       string TYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string OS_MACADRESSE)
    {
        // ObjetRetour serves only as the success flag that the finally block reads when ending the
        // transaction.
        TontineMobile.BOJ.clsObjetRetour ObjetRetour = new TontineMobile.BOJ.clsObjetRetour();
        TontineMobile.BOJ.clsObjetEnvoi ObjetEnvoi = new TontineMobile.BOJ.clsObjetEnvoi();
        // The key and user are read from app settings and copied onto clsDonnee before any
        // validation, so every message lookup below already runs with them set.
        ObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
        ObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
        clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
        clsDonnee.vogUtilisateur = ObjetEnvoi.OE_X;

        List<TontineMobile.BOJ.clsNumeroMobileMappe> clsTontinewebs = new List<TontineMobile.BOJ.clsNumeroMobileMappe>();

        // This single instance is reused by every refusal path, so each returned error list holds
        // exactly one row.
        TontineMobile.BOJ.clsNumeroMobileMappe clsTontineweb = new TontineMobile.BOJ.clsNumeroMobileMappe();

        List<TontineMobile.BOJ.clsMiccomptewebResultat> ResultMessagebox = new List<TontineMobile.BOJ.clsMiccomptewebResultat>();

        bool TransCourante = false;
        #region "VALIDATION DES VARIABLES"
        if (String.IsNullOrEmpty(SL_VERSIONAPK))
        {
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            // Each refusal looks up a localized message by code and reads only the first row of
            // the returned list, so the lookup must return at least one row.
            ResultMessagebox = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
            clsTontineweb.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
            clsTontineweb.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
            clsTontineweb.SL_MESSAGE = ResultMessagebox[0].SL_MESSAGE;
            clsTontinewebs.Add(clsTontineweb);
            return clsTontinewebs;
        }
        else if (String.IsNullOrEmpty(LG_CODELANGUE))
        {
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            ResultMessagebox = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
            clsTontineweb.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
            clsTontineweb.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
            clsTontineweb.SL_MESSAGE = ResultMessagebox[0].SL_MESSAGE;
            clsTontinewebs.Add(clsTontineweb);
            return clsTontinewebs;
        }
        else if (String.IsNullOrEmpty(OS_MACADRESSE))
        {
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            ResultMessagebox = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
            clsTontineweb.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
            clsTontineweb.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
            clsTontineweb.SL_MESSAGE = ResultMessagebox[0].SL_MESSAGE;
            clsTontinewebs.Add(clsTontineweb);
            return clsTontinewebs;
        }
        else if (String.IsNullOrEmpty(AG_CODEAGENCE))
        {
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            ResultMessagebox = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
            clsTontineweb.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
            clsTontineweb.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
            // The code and result come from the MSB0074 lookup, but the message is a fixed French
            // text, so it does not follow LG_CODELANGUE.
            clsTontineweb.SL_MESSAGE = "L'agence est obligatoire !!!";
            clsTontinewebs.Add(clsTontineweb);
            return clsTontinewebs;
        }
        else if (String.IsNullOrEmpty(TYPEOPERATION))
        {
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            ResultMessagebox = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
            clsTontineweb.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
            clsTontineweb.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
            clsTontineweb.SL_MESSAGE = ResultMessagebox[0].SL_MESSAGE;
            clsTontinewebs.Add(clsTontineweb);
            return clsTontinewebs;
        }
        else if (TYPEOPERATION != "01" && TYPEOPERATION != "02" && TYPEOPERATION != "03")
        {
            // This refusal is built without any message lookup, using code 00 and a fixed French
            // message.
            clsTontineweb.SL_RESULTAT = "FALSE";
            clsTontineweb.SL_MESSAGE = "Le type opération n'est pas correct !!!";
            clsTontineweb.SL_CODEMESSAGE = "00";
            clsTontinewebs.Add(clsTontineweb);
            return clsTontinewebs;
        }

        else if (String.IsNullOrEmpty(TYPEOPERATION))
        {
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            ResultMessagebox = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
            clsTontineweb.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
            clsTontineweb.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
            clsTontineweb.SL_MESSAGE = ResultMessagebox[0].SL_MESSAGE;
            clsTontinewebs.Add(clsTontineweb);
            return clsTontinewebs;
        }
        else if (String.IsNullOrEmpty(SL_LOGIN))
        {
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            ResultMessagebox = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
            clsTontineweb.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
            clsTontineweb.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
            clsTontineweb.SL_MESSAGE = ResultMessagebox[0].SL_MESSAGE;
            clsTontinewebs.Add(clsTontineweb);
            return clsTontinewebs;
        }
        else if (String.IsNullOrEmpty(SL_MOTDEPASSE))
        {
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            ResultMessagebox = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
            clsTontineweb.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
            clsTontineweb.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
            clsTontineweb.SL_MESSAGE = ResultMessagebox[0].SL_MESSAGE;
            clsTontinewebs.Add(clsTontineweb);
            return clsTontinewebs;
        }
        else if (String.IsNullOrEmpty(SL_CLESESSION))
        {
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            ResultMessagebox = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
            clsTontineweb.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
            clsTontineweb.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
            clsTontineweb.SL_MESSAGE = ResultMessagebox[0].SL_MESSAGE;
            clsTontinewebs.Add(clsTontineweb);
            return clsTontinewebs;
        }

        else
        {
            #endregion
            try
            {
                // The transaction starts before the session check, so both the check and the
                // listing run inside it. Every exit from this try, including the early return
                // below, passes through the finally block.
                clsDonnee.pvgDemarrerTransaction();
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                // Login, password, session key and app version are validated together. A first row
                // reading exactly FALSE stops the request, and its code and message are returned
                // unchanged.
                ResultMessagebox = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "01");
                if (ResultMessagebox[0].SL_RESULTAT == "FALSE")
                {
                    clsTontineweb.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
                    clsTontineweb.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
                    clsTontineweb.SL_MESSAGE = ResultMessagebox[0].SL_MESSAGE;
                    clsTontinewebs.Add(clsTontineweb);
                    return clsTontinewebs;
                }
                // On success the list from the business layer replaces the local list, so the
                // caller receives exactly the rows it produced.
                clsTontinewebs = clsTontinewebWSBLL.pvgListeCodeSigUtilise(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER, TYPEOPERATION);

            }
            catch (SqlException sqlException)
            {
                clsTontineweb.SL_RESULTAT = "FALSE";
                clsTontineweb.SL_MESSAGE = sqlException.Message;
                clsTontinewebs.Add(clsTontineweb);
            }
            catch (Exception mydataException)
            {
                clsTontineweb.SL_RESULTAT = "FALSE";
                clsTontineweb.SL_MESSAGE = mydataException.Message;
                clsTontinewebs.Add(clsTontineweb);
            }
            finally
            {
                // Only the first row decides the outcome. When it reports FALSE, ObjetRetour is
                // set to false, and pvgTerminerTransaction then receives the negation of
                // OR_BOOLEEN.
                if (clsTontinewebs[0].SL_RESULTAT == "FALSE")
                {
                    ObjetRetour.SetValue(false);
                }
                clsDonnee.pvgTerminerTransaction(!ObjetRetour.OR_BOOLEEN);
            }
        }




        // This is reached after the try and finally when no early return fired, and the list holds
        // either the business rows or one FALSE error row.
        return clsTontinewebs;
    }



    /// <summary>
    /// Returns the clsMiccomptewebUserAcompteList rows for a client or tiers and an operation type,
    /// after session and licence checks, or a one-row list describing the refusal. CL_IDCLIENT,
    /// MB_IDTIERS, TYPEOPERATION and LG_CODELANGUE are the values passed on to the business layer.
    /// </summary>
    public List<TontineMobile.BOJ.clsMiccomptewebUserAcompteList> pvgUserAcompteList(  string DATEJOURNEE, string CL_IDCLIENT, string MB_IDTIERS, string TYPEOPERATION,
                                 string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
    {
        TontineMobile.BOJ.clsObjetRetour ObjetRetour = new TontineMobile.BOJ.clsObjetRetour();
        TontineMobile.BOJ.clsObjetEnvoi ObjetEnvoi = new TontineMobile.BOJ.clsObjetEnvoi();
        List<TontineMobile.BOJ.clsMiccomptewebUserAcompteList> clsTontinewebs = new List<TontineMobile.BOJ.clsMiccomptewebUserAcompteList>();

        TontineMobile.BOJ.clsMiccomptewebResultat ResultMessagebox = new TontineMobile.BOJ.clsMiccomptewebResultat();
        // ResultMessagebox1 is the single error row reused by every refusal path in this method.
        TontineMobile.BOJ.clsMiccomptewebUserAcompteList ResultMessagebox1 = new TontineMobile.BOJ.clsMiccomptewebUserAcompteList();

        List<TontineMobile.BOJ.clsMiccomptewebResultat> IdentificationResultat = new List<TontineMobile.BOJ.clsMiccomptewebResultat>();

        bool TransCourante = false;
        #region "VALIDATION DES VARIABLES"
        // When the version is missing, language and MAC address are tested inside this branch
        // first. The reported code is therefore MSB0255, then MSB0241, and MSB0001 only when both
        // of those are present. When a version is given, neither field is tested for emptiness in
        // this method.
        if (String.IsNullOrEmpty(SL_VERSIONAPK))
        {

            if (String.IsNullOrEmpty(LG_CODELANGUE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                IdentificationResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                ResultMessagebox1.SL_CODEMESSAGE = IdentificationResultat[0].SL_CODEMESSAGE;
                ResultMessagebox1.SL_RESULTAT = IdentificationResultat[0].SL_RESULTAT;
                ResultMessagebox1.SL_MESSAGE = IdentificationResultat[0].SL_MESSAGE;
                clsTontinewebs.Add(ResultMessagebox1);
                return clsTontinewebs;
            }
            else if (String.IsNullOrEmpty(OS_MACADRESSE))
            {
                TontineMobile.BOJ.clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new TontineMobile.BOJ.clsMiccomptewebUserLogin();


                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                IdentificationResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                ResultMessagebox1.SL_CODEMESSAGE = IdentificationResultat[0].SL_CODEMESSAGE;
                ResultMessagebox1.SL_RESULTAT = IdentificationResultat[0].SL_RESULTAT;
                ResultMessagebox1.SL_MESSAGE = IdentificationResultat[0].SL_MESSAGE;
                clsTontinewebs.Add(ResultMessagebox1);
                return clsTontinewebs;
            }
            else
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                IdentificationResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                ResultMessagebox1.SL_CODEMESSAGE = IdentificationResultat[0].SL_CODEMESSAGE;
                ResultMessagebox1.SL_RESULTAT = IdentificationResultat[0].SL_RESULTAT;
                ResultMessagebox1.SL_MESSAGE = IdentificationResultat[0].SL_MESSAGE;
                clsTontinewebs.Add(ResultMessagebox1);
                return clsTontinewebs;
            }

        }
        else if (String.IsNullOrEmpty(TYPEOPERATION))
        {
            TontineMobile.BOJ.clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new TontineMobile.BOJ.clsMiccomptewebUserLogin();


            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            IdentificationResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
            ResultMessagebox1.SL_CODEMESSAGE = IdentificationResultat[0].SL_CODEMESSAGE;
            ResultMessagebox1.SL_RESULTAT = IdentificationResultat[0].SL_RESULTAT;
            ResultMessagebox1.SL_MESSAGE = IdentificationResultat[0].SL_MESSAGE;
            clsTontinewebs.Add(ResultMessagebox1);
            return clsTontinewebs;
        }
        else if (TYPEOPERATION != "01" && TYPEOPERATION != "02" && TYPEOPERATION != "04")
        {
            TontineMobile.BOJ.clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new TontineMobile.BOJ.clsMiccomptewebUserLogin();

            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            IdentificationResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0034", "01");
            ResultMessagebox1.SL_CODEMESSAGE = IdentificationResultat[0].SL_CODEMESSAGE;
            ResultMessagebox1.SL_RESULTAT = IdentificationResultat[0].SL_RESULTAT;
            ResultMessagebox1.SL_MESSAGE = IdentificationResultat[0].SL_MESSAGE;
            clsTontinewebs.Add(ResultMessagebox1);
            return clsTontinewebs;
        }
        else if (String.IsNullOrEmpty(CL_IDCLIENT) && String.IsNullOrEmpty(MB_IDTIERS))
        {
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            IdentificationResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0002", "01");
            ResultMessagebox1.SL_CODEMESSAGE = IdentificationResultat[0].SL_CODEMESSAGE;
            ResultMessagebox1.SL_RESULTAT = IdentificationResultat[0].SL_RESULTAT;
            ResultMessagebox1.SL_MESSAGE = IdentificationResultat[0].SL_MESSAGE;
            clsTontinewebs.Add(ResultMessagebox1);
            return clsTontinewebs;
        }
        else if (String.IsNullOrEmpty(SL_LOGIN))
        {
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            IdentificationResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
            ResultMessagebox1.SL_CODEMESSAGE = IdentificationResultat[0].SL_CODEMESSAGE;
            ResultMessagebox1.SL_RESULTAT = IdentificationResultat[0].SL_RESULTAT;
            ResultMessagebox1.SL_MESSAGE = IdentificationResultat[0].SL_MESSAGE;
            clsTontinewebs.Add(ResultMessagebox1);
            return clsTontinewebs;
        }
        else if (String.IsNullOrEmpty(SL_MOTDEPASSE))
        {
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            IdentificationResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
            ResultMessagebox1.SL_CODEMESSAGE = IdentificationResultat[0].SL_CODEMESSAGE;
            ResultMessagebox1.SL_RESULTAT = IdentificationResultat[0].SL_RESULTAT;
            ResultMessagebox1.SL_MESSAGE = IdentificationResultat[0].SL_MESSAGE;
            clsTontinewebs.Add(ResultMessagebox1);
            return clsTontinewebs;
        }
        else if (String.IsNullOrEmpty(SL_CLESESSION))
        {
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            IdentificationResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
            ResultMessagebox1.SL_CODEMESSAGE = IdentificationResultat[0].SL_CODEMESSAGE;
            ResultMessagebox1.SL_RESULTAT = IdentificationResultat[0].SL_RESULTAT;
            ResultMessagebox1.SL_MESSAGE = IdentificationResultat[0].SL_MESSAGE;
            clsTontinewebs.Add(ResultMessagebox1);
            return clsTontinewebs;
        }

        else
        {
            #endregion
            try
            {
                // Settings are loaded here, after validation, and copied onto clsDonnee before the
                // transaction starts.
                ObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                ObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsDonnee.vogUtilisateur = ObjetEnvoi.OE_X;
                clsDonnee.pvgDemarrerTransaction();
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();

                // The session check comes first and the licence check second. Each can stop the
                // request with its own FALSE row, and both early returns still run the finally
                // block.
                IdentificationResultat = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "01");

                if (IdentificationResultat[0].SL_RESULTAT == "FALSE")
                {
                    ResultMessagebox1.SL_CODEMESSAGE = IdentificationResultat[0].SL_CODEMESSAGE;
                    ResultMessagebox1.SL_RESULTAT = IdentificationResultat[0].SL_RESULTAT;
                    ResultMessagebox1.SL_MESSAGE = IdentificationResultat[0].SL_MESSAGE;
                    clsTontinewebs.Add(ResultMessagebox1);
                    return clsTontinewebs;
                }


                // The licence is checked against OS_MACADRESSE with code 02, while the session
                // check above passes 01.
                IdentificationResultat = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "02");

                if (IdentificationResultat[0].SL_RESULTAT == "FALSE")
                {
                    ResultMessagebox1.SL_CODEMESSAGE = IdentificationResultat[0].SL_CODEMESSAGE;
                    ResultMessagebox1.SL_RESULTAT = IdentificationResultat[0].SL_RESULTAT;
                    ResultMessagebox1.SL_MESSAGE = IdentificationResultat[0].SL_MESSAGE;
                    clsTontinewebs.Add(ResultMessagebox1);
                    return clsTontinewebs;
                }

                // The business-layer result replaces the local list and becomes the return value.
                clsTontinewebs = clsTontinewebWSBLL.pvgUserAcompteList(clsDonnee, CL_IDCLIENT, MB_IDTIERS, TYPEOPERATION, LG_CODELANGUE);
               

            }
            catch (SqlException sqlException)
            {
                ResultMessagebox1.SL_RESULTAT = "FALSE";
                ResultMessagebox1.SL_MESSAGE = sqlException.Message;
                clsTontinewebs.Add(ResultMessagebox1);
            }
            finally
            {
                // The result rows are not inspected here; the argument is simply the negation of
                // ObjetRetour.OR_BOOLEEN, which this method never sets.
                clsDonnee.pvgTerminerTransaction(!ObjetRetour.OR_BOOLEEN);
            }
        }




        // This returns either the business rows or a single FALSE row added by the SqlException
        // handler.
        return clsTontinewebs;
    }



    /// <summary>
    /// Returns true only when Windows reports a network present and at least one adapter has
    /// NetConnectionStatus 2, which Win32_NetworkAdapter defines as connected. Adapters with a null
    /// status are skipped, and the first match ends the loop.
    /// </summary>
    public static bool IsNetworkConnected()
    {
        // SystemInformation.Network is a quick first test; when it is false, the WMI query is
        // never run.
        bool vlpConnecte = SystemInformation.Network;
        if (vlpConnecte)
        {
            // The flag is reset so that the WMI scan alone decides the result once the quick test
            // has passed.
            vlpConnecte = false;
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT NetConnectionStatus FROM Win32_NetworkAdapter");
            foreach (ManagementObject queryObj in searcher.Get())
            {
                if (queryObj["NetConnectionStatus"] != null)
                {
                    // The property arrives boxed as an object, so it is converted to int before
                    // being compared.
                    if (Convert.ToInt32(queryObj["NetConnectionStatus"]).Equals(2))
                    {
                        vlpConnecte = true;
                        break;
                    }
                }
            }
            // The searcher holds WMI resources and is disposed once the scan is finished.
            searcher.Dispose();
        }
        return vlpConnecte;
    }

    /// <summary>
    /// Uploads a base64 photo and signature after checking the caller's login and password. It
    /// returns a single clsMiccomptewebUserLogin holding either the business-layer result or the
    /// refusal. Checks run in this order: language, MAC address, login, password, operator type.
    /// PHOTO, SIGNATURE and their names are never tested for emptiness.
    /// </summary>
    public TontineMobile.BOJ.clsMiccomptewebUserLogin pvgUploadPhotoSignature(  string DATEJOURNEE, string PHOTO, string SIGNATURE, string NOMPHOTO, string NOMSIGNATURE,
                                     string SL_LOGIN, string SL_MOTPASSE, string TYPEOPERATEUR, string LG_CODELANGUE, string OS_MACADRESSE)
    {
        #region VALIDATION DES DONNEES
        TontineMobile.BOJ.clsObjetRetour ObjetRetour = new TontineMobile.BOJ.clsObjetRetour();
        List<TontineMobile.BOJ.clsMiccomptewebResultat> ResultMessagebox = new List<TontineMobile.BOJ.clsMiccomptewebResultat>();
        bool TransCourante = false;
        TontineMobile.BOJ.clsObjetEnvoi ObjetEnvoi = new TontineMobile.BOJ.clsObjetEnvoi();
        List<TontineMobile.BOJ.clsMiccomptewebUserLogin> ResultUserLogin = new List<TontineMobile.BOJ.clsMiccomptewebUserLogin>();
        byte[] bytePhoto=null;
        byte[] byteSignature = null;
      if (String.IsNullOrEmpty(LG_CODELANGUE))
      {
           
            TontineMobile.BOJ.clsMiccomptewebUserLogin  clsMiccomptewebUserLogin  = new TontineMobile.BOJ.clsMiccomptewebUserLogin();
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            ResultMessagebox = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
            clsMiccomptewebUserLogin.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
            clsMiccomptewebUserLogin.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
            clsMiccomptewebUserLogin.SL_MESSAGE = ResultMessagebox[0].SL_MESSAGE;
            ResultUserLogin.Add(clsMiccomptewebUserLogin);
            // Each refusal wraps its one error row in ResultUserLogin and returns element 0, so
            // callers always get a single object rather than a list.
            return ResultUserLogin[0];
        }
        else if (String.IsNullOrEmpty(OS_MACADRESSE))
        {
            TontineMobile.BOJ.clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new TontineMobile.BOJ.clsMiccomptewebUserLogin();
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            ResultMessagebox = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
            clsMiccomptewebUserLogin.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
            clsMiccomptewebUserLogin.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
            clsMiccomptewebUserLogin.SL_MESSAGE = ResultMessagebox[0].SL_MESSAGE;
            ResultUserLogin.Add(clsMiccomptewebUserLogin);
            return ResultUserLogin[0];
        }
        else if (String.IsNullOrEmpty(SL_LOGIN))
        {
            TontineMobile.BOJ.clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new TontineMobile.BOJ.clsMiccomptewebUserLogin();
            
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            ResultMessagebox = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
            clsMiccomptewebUserLogin.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
            clsMiccomptewebUserLogin.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
            clsMiccomptewebUserLogin.SL_MESSAGE = ResultMessagebox[0].SL_MESSAGE;
            ResultUserLogin.Add(clsMiccomptewebUserLogin);
            return ResultUserLogin[0];
        }
        else if (String.IsNullOrEmpty(SL_MOTPASSE))
        {
            TontineMobile.BOJ.clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new TontineMobile.BOJ.clsMiccomptewebUserLogin();
            
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            ResultMessagebox = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
            clsMiccomptewebUserLogin.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
            clsMiccomptewebUserLogin.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
            clsMiccomptewebUserLogin.SL_MESSAGE = ResultMessagebox[0].SL_MESSAGE;
            ResultUserLogin.Add(clsMiccomptewebUserLogin);
            return ResultUserLogin[0];
        }
        else if (String.IsNullOrEmpty(TYPEOPERATEUR))
        {
            TontineMobile.BOJ.clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new TontineMobile.BOJ.clsMiccomptewebUserLogin();
            
            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
            // An empty operator type is refused with code MSB0236.
            ResultMessagebox = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0236", "01");
            clsMiccomptewebUserLogin.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
            clsMiccomptewebUserLogin.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
            clsMiccomptewebUserLogin.SL_MESSAGE = ResultMessagebox[0].SL_MESSAGE;
            ResultUserLogin.Add(clsMiccomptewebUserLogin);
            return ResultUserLogin[0];
        }
      else
      {
        #endregion
        try
        {
                #region Upload PHOTO et SIGNATURE
                // An empty string skips decoding and any other value is decoded. Malformed base64
                // throws FormatException and a null value throws ArgumentNullException; the
                // general catch reports either one as a FALSE result carrying the exception text.
                if (PHOTO!="")
                bytePhoto = Convert.FromBase64String(PHOTO);

                if (SIGNATURE != "")
                byteSignature = Convert.FromBase64String(SIGNATURE);


               TontineMobile.BOJ.clsTontineEpargnantJournalierphoto clsTontineEpargnantJournalierphoto= new TontineMobile.BOJ.clsTontineEpargnantJournalierphoto();

                #endregion


                // Settings are loaded only after both strings have decoded, so a decoding failure
                // reaches the catch blocks before pvgDemarrerTransaction is called.
                ObjetEnvoi.OE_D=ConfigurationManager.AppSettings["OE_D"];
                ObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                clsDonnee.vogUtilisateur = ObjetEnvoi.OE_X;
                clsDonnee.pvgDemarrerTransaction();
                // Unlike the two list operations, this one checks the caller with login and
                // password only; no session key or app version is involved.
                ResultMessagebox = clsTontinewebWSBLL.pvgValidationduLogin(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTPASSE);
                if (ResultMessagebox[0].SL_RESULTAT == "FALSE")
                {
                    TontineMobile.BOJ.clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new TontineMobile.BOJ.clsMiccomptewebUserLogin();
                    clsMiccomptewebUserLogin.SL_CODEMESSAGE = ResultMessagebox[0].SL_CODEMESSAGE;
                    clsMiccomptewebUserLogin.SL_RESULTAT = ResultMessagebox[0].SL_RESULTAT;
                    clsMiccomptewebUserLogin.SL_MESSAGE = ResultMessagebox[0].SL_MESSAGE;
                    ResultUserLogin.Add(clsMiccomptewebUserLogin);
                    return ResultUserLogin[0];
                }

                // The business layer's list replaces ResultUserLogin. Its first element becomes
                // the return value and also decides the flag in the finally block.
                ResultUserLogin = clsTontinewebWSBLL.pvgUploadPhotoSignature(clsDonnee, PHOTO, SIGNATURE, NOMPHOTO, NOMSIGNATURE, LG_CODELANGUE);


               

        }
        catch (SqlException sqlException)
        {
                // ResultUserLogin is still empty whenever a statement in the try throws, so this
                // appended FALSE row becomes element 0 and is what the method returns.
                TontineMobile.BOJ.clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new TontineMobile.BOJ.clsMiccomptewebUserLogin();
                clsMiccomptewebUserLogin.SL_RESULTAT = "FALSE";
                clsMiccomptewebUserLogin.SL_MESSAGE = sqlException.Message;
                ResultUserLogin.Add(clsMiccomptewebUserLogin);
                TransCourante = true;
        }
        catch (Exception mydataException)
        {
                TontineMobile.BOJ.clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new TontineMobile.BOJ.clsMiccomptewebUserLogin();
                clsMiccomptewebUserLogin.SL_RESULTAT = "FALSE";
                clsMiccomptewebUserLogin.SL_MESSAGE = mydataException.Message;
                ResultUserLogin.Add(clsMiccomptewebUserLogin);
                TransCourante = true;
        }
        finally
        {
            // A FALSE first element sets ObjetRetour to false before its negation is passed on.
            // This also covers the early return after a failed login, since that row is element 0.
            if (ResultUserLogin[0].SL_RESULTAT == "FALSE") ObjetRetour.SetValue(false);
            clsDonnee.pvgTerminerTransaction(!ObjetRetour.OR_BOOLEEN);
           
        }   


        
        }
        // Only the first element of ResultUserLogin is returned, and any further rows from the
        // business layer are dropped.
        return ResultUserLogin[0];
    }





}
}
