/*
 * Records a savings deposit made from a mobile app and returns a single result object with a
 * status, code and message. The request first passes through a chain of field checks. Each failed
 * check asks pvgMobileSystemeException for the message tied to a code and returns the first entry
 * it gives back. Once the inputs pass, a database transaction is opened and the request is checked
 * in order: session, then licence, then the deposit itself through pvgVersementTontine. Optional
 * steps then run: a token and contact lookup, an SMS and an email. The finally block ends the
 * transaction based on whether the returned result reports "FALSE".
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;
using TontineMobile.BOJ;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WCF
{
  public partial class TontinewebClasse : ITontinewebClasse
  {

    /// <summary>
    /// Every path returns exactly one clsResultatOperation1. On error paths only SL_CODEMESSAGE,
    /// SL_RESULTAT and SL_MESSAGE are filled. On the success path it is the first element produced
    /// by pvgVersementTontine. The checks run in a fixed order, so a request missing several fields
    /// reports only the first one met in that order.
    /// </summary>
    public TontineMobile.BOJ.clsResultatOperation1 pvgVersementTontineMobile(string DATEJOURNEE, string AG_CODEAGENCE, string TE_CODESMSTYPEOPERATION, string EJ_CODEEPARGNANTJOURNALIER, string CT_CODECARTE, string MI_CODEMISE, string STICKER, string ST_STICKERCODE1, string ST_STICKERCODE2, string MC_NOMTIERS, string PI_CODEPIECE, string MC_NUMPIECETIERS, string MONTANT, string SM_TELEPHONE, string OP_CODEOPERATEUR, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string SIGNATURE, string TYPEOPERATION, string LG_CODELANGUE, string OS_MACADRESSE)
    {
      // Used only in the finally block, as the flag whose negation is passed to
      // pvgTerminerTransaction.
      var clsObjetRetour = new clsObjetRetour();
      var clsObjetEnvoi = new clsObjetEnvoi();
      // Both values come from the application settings. OE_D also becomes the key in
      // vogCleCryptage on clsDonnee, which is shared state on this partial class. Each later
      // branch reassigns the same value before calling the BLL.
      clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
      clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

      clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
      clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;


      // Collects results so that the value returned is always element 0. The catch blocks rely on
      // this by inserting their error result at index 0.
      List<TontineMobile.BOJ.clsResultatOperation1> clsResultats = new List<TontineMobile.BOJ.clsResultatOperation1>();
      List<TontineMobile.BOJ.clsMiccomptewebResultat> clsMESSAGE3 = new List<clsMiccomptewebResultat>();

      // Setting fr-FR on the current thread makes the later DateTime.Parse calls on DATEJOURNEE
      // and MC_DATEPIECE read dates day-first. A client sending month-first dates would get a
      // different day or a parse failure.
      CultureInfo ci = new CultureInfo("fr-FR");
      Thread.CurrentThread.CurrentCulture = ci;

      // LANGUE
      if (String.IsNullOrEmpty(LG_CODELANGUE)) LG_CODELANGUE = "fr";

      // TESTS
      if (String.IsNullOrEmpty(LG_CODELANGUE))
      {
        clsResultatOperation1 clsResultat = new clsResultatOperation1();
        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
        // The literal "01" is passed unchanged on every validation branch. Only the message code
        // differs between branches.
        clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
          LG_CODELANGUE, "MSB0255", "01");
        // The code reads only element 0 of the returned list, so pvgMobileSystemeException is
        // expected to return at least one entry.
        clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
        clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
        clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
        clsResultats.Add(clsResultat);
        return clsResultats[0];
      }
      else if (String.IsNullOrEmpty(OS_MACADRESSE))
      {
        clsResultatOperation1 clsResultat = new clsResultatOperation1();
        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
        clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
          LG_CODELANGUE, "MSB0241", "01"); 
        clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
        clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
        clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;

        clsResultats.Add(clsResultat);
        return clsResultats[0];
      }
      else if (String.IsNullOrEmpty(SL_VERSIONAPK))
      {
        clsResultatOperation1 clsResultat = new clsResultatOperation1();
        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
        clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
          LG_CODELANGUE, "MSB0001", "01");
        clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
        clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
        clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
        clsResultats.Add(clsResultat);
        return clsResultats[0];
      }
      else if (String.IsNullOrEmpty(AG_CODEAGENCE))
      {
        clsResultatOperation1 clsResultat = new clsResultatOperation1();
        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
        clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
          LG_CODELANGUE, "MSB0027", "01");
        clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
        clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
        clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
        clsResultats.Add(clsResultat);
        return clsResultats[0];
      }
      else if (String.IsNullOrEmpty(EJ_CODEEPARGNANTJOURNALIER))
      {
        clsResultatOperation1 clsResultat = new clsResultatOperation1();
        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
        clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
          LG_CODELANGUE, "MSB0155", "01");
        clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
        clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
        clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
        clsResultats.Add(clsResultat);
        return clsResultats[0];
      }
      else if (String.IsNullOrEmpty(CT_CODECARTE))
      {
        clsResultatOperation1 clsResultat = new clsResultatOperation1();
        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
        clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
          LG_CODELANGUE, "MSB0157", "01");
        clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
        clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
        clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
        clsResultats.Add(clsResultat);
        return clsResultats[0];
      }
      else if (String.IsNullOrEmpty(DATEJOURNEE))
      {
        clsResultatOperation1 clsResultat = new clsResultatOperation1();
        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
        clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
          LG_CODELANGUE, "MSB0014", "01");
        clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
        clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
        clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;

        clsResultats.Add(clsResultat);
        return clsResultats[0];
      }
      else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE))
      {
        clsResultatOperation1 clsResultat = new clsResultatOperation1();
        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
        clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
          LG_CODELANGUE, "MSB0015", "01");
        clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
        clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
        clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
        clsResultats.Add(clsResultat);
        return clsResultats[0];
      }
      else
      {
        // Reaching this point means agency, saver, card and date are present and the date passed
        // the format test.
        var clsJourneetravailWSBLL = new clsJourneetravailWSBLL();

        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
        // The agency code and the parsed date are placed on the shared request object.
        // pvgValeurScalaireRequeteCount2 uses them to count matching working-day records.
        clsObjetEnvoi.OE_A = AG_CODEAGENCE;

        clsObjetEnvoi.OE_J = DateTime.Parse(DATEJOURNEE);
        // The count comes back as a string. Exactly "0" means no working day exists for this
        // agency and date, which stops the request with GNE0076. Any other string, including a
        // count above one, lets it continue.
        if (clsJourneetravailWSBLL.pvgValeurScalaireRequeteCount2(clsDonnee, clsObjetEnvoi) == "0")
        {
          clsResultatOperation1 clsResultat = new clsResultatOperation1();
          clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
          clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
          clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
            LG_CODELANGUE, "GNE0076", "01");
          clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
          clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
          clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
          clsResultats.Add(clsResultat);
          return clsResultats[0];
        }

        else if (String.IsNullOrEmpty(MC_NOMTIERS))
        {
          clsResultatOperation1 clsResultat = new clsResultatOperation1();
          clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
          clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
          clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
            LG_CODELANGUE, "MSB0202", "01");
          clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
          clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
          clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
          clsResultats.Add(clsResultat);
          return clsResultats[0];
        }
        else if (String.IsNullOrEmpty(OP_CODEOPERATEUR))
        {
          clsResultatOperation1 clsResultat = new clsResultatOperation1();
          clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
          clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
          clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
            LG_CODELANGUE, "MSB0203", "01");
          clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
          clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
          clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
          clsResultats.Add(clsResultat);
          return clsResultats[0];
        }
        else if (String.IsNullOrEmpty(SL_LOGIN))
        {
          clsResultatOperation1 clsResultat = new clsResultatOperation1();
          clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
          clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
          clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
            LG_CODELANGUE, "MSB0003", "01");
          clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
          clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
          clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
          clsResultats.Add(clsResultat);
          return clsResultats[0];
        }

        else if (String.IsNullOrEmpty(SL_MOTDEPASSE))
        {
          clsResultatOperation1 clsResultat = new clsResultatOperation1();
          clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
          clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
          clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
            LG_CODELANGUE, "MSB0004", "01");
          clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
          clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
          clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
          clsResultats.Add(clsResultat);
          return clsResultats[0];
        }
        else if (String.IsNullOrEmpty(SL_CLESESSION))
        {
          clsResultatOperation1 clsResultat = new clsResultatOperation1();
          clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
          clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
          clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
            LG_CODELANGUE, "MSB0005", "01");
          clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
          clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
          clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
          clsResultats.Add(clsResultat);
          return clsResultats[0];
        }

        else if (String.IsNullOrEmpty(TYPEOPERATION))
        {
          clsResultatOperation1 clsResultat = new clsResultatOperation1();
          clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
          clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
          clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
            LG_CODELANGUE, "MSB0006", "01");
          clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
          clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
          clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
          clsResultats.Add(clsResultat);
          return clsResultats[0];
        }
        else if (String.IsNullOrEmpty(TE_CODESMSTYPEOPERATION))
        {
          clsResultatOperation1 clsResultat = new clsResultatOperation1();
          clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
          clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
          clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
            LG_CODELANGUE, "MSB0230", "01");
          clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
          clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
          clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
          clsResultats.Add(clsResultat);
          return clsResultats[0];
        }

        // Only operation type "02" requires the mise code and both sticker codes. Any other type
        // skips these three checks and goes straight to the amount checks.
        if (TYPEOPERATION == "02")
        {
          if (String.IsNullOrEmpty(MI_CODEMISE))
          {
            clsResultatOperation1 clsResultat = new clsResultatOperation1();
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
              LG_CODELANGUE, "MSB0231", "01");
            clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
            clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
            clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
            clsResultats.Add(clsResultat);
            return clsResultats[0];
          }
          else if (String.IsNullOrEmpty(ST_STICKERCODE1))
          {
            clsResultatOperation1 clsResultat = new clsResultatOperation1();
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
              LG_CODELANGUE, "MSB0232", "01");
            clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
            clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
            clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;

            clsResultats.Add(clsResultat);
            return clsResultats[0];
          }
          else if (String.IsNullOrEmpty(ST_STICKERCODE2))
          {
            clsResultatOperation1 clsResultat = new clsResultatOperation1();
            clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
              LG_CODELANGUE, "MSB0233", "01");
            clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
            clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
            clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
            clsResultats.Add(clsResultat);
            return clsResultats[0];
          }
        }
        // The amount is checked on every operation type. It must be present, and it must be
        // accepted by isDigit.
        if (String.IsNullOrEmpty(MONTANT))
        {
          clsResultatOperation1 clsResultat = new clsResultatOperation1();
          clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
          clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
          clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
            LG_CODELANGUE, "MSB0059", "01");
          clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
          clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
          clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
          clsResultats.Add(clsResultat);
          return clsResultats[0];
        }
        else if (!clsChaineCaractere.ClasseChaineCaractere.isDigit(MONTANT))
        {
          clsResultatOperation1 clsResultat = new clsResultatOperation1();
          clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
          clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
          clsMESSAGE3 = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee,
            LG_CODELANGUE, "MSB0060", "01");
          clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
          clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
          clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
          clsResultats.Add(clsResultat);
          return clsResultats[0];
        }

        // All database work from here runs inside one transaction. A return inside the try still
        // runs the finally block, so every exit ends the transaction.
        try
        {

          // The transaction starts before session and licence validation. Those calls therefore
          // run on the same clsDonnee inside the transaction.
          clsDonnee.pvgDemarrerTransaction();

          var clsResultat = new clsResultatOperation1();
          TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();

          // Returns a list whose first entry carries "FALSE" when the login, password, session key
          // or APK version is rejected.
          clsMESSAGE3 = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee
            , LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");

          // ON VERIFIE LE MOT DE PASSE, ET LA CLE SESSION
          if (clsMESSAGE3[0].SL_RESULTAT == "FALSE")
          {
            // The rejection is copied unchanged into the result. This copied "FALSE" is what makes
            // the finally block set the return flag to false.
            clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
            clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
            clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
            clsResultats.Add(clsResultat);
            return clsResultats[0];
          }

          // LICENCE
          clsMESSAGE3 = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee
          , LG_CODELANGUE, OS_MACADRESSE, "01");
          // ON VERIFIE LA LICENCE
          if (clsMESSAGE3[0].SL_RESULTAT == "FALSE")
          {
            clsResultat.SL_CODEMESSAGE = clsMESSAGE3[0].SL_CODEMESSAGE;
            clsResultat.SL_RESULTAT = clsMESSAGE3[0].SL_RESULTAT;
            clsResultat.SL_MESSAGE = clsMESSAGE3[0].SL_MESSAGE;
            clsResultats.Add(clsResultat);
            return clsResultats[0];
          }

          // Classe de transactions
          clsResultats = clsTontinewebWSBLL.pvgVersementTontine(clsDonnee
            , LG_CODELANGUE, AG_CODEAGENCE,
                    TE_CODESMSTYPEOPERATION, EJ_CODEEPARGNANTJOURNALIER, CT_CODECARTE, MI_CODEMISE,
                    STICKER, ST_STICKERCODE1, ST_STICKERCODE2, MC_NOMTIERS, PI_CODEPIECE, MC_NUMPIECETIERS,
                    MONTANT, SM_TELEPHONE, DATEJOURNEE, OP_CODEOPERATEUR, SIGNATURE, TYPEOPERATION);

          // This branch runs only for SMS type "16" after a successful deposit.
          if (clsResultats[0].SL_RESULTAT == "TRUE" && TE_CODESMSTYPEOPERATION == "16")
          {
            // Runs only when the deposit result carries a non-empty client phone.
            if (clsResultats[0].CL_TELEPHONE != "")
            {

              List<clsCinetpay> clsCinetpays = new List<TontineMobile.BOJ.clsCinetpay>();
              clsCinetpaytoken clsCinetpaytokens = new clsCinetpaytoken();

              clsParametreWSBLL clsParametreWSBLL = new clsParametreWSBLL();
              // The second constructor call replaces the instance created on the previous line.
              clsParametreWSBLL = new clsParametreWSBLL();
              TontineMobile.BOJ.clsAgence clsAgences = new TontineMobile.BOJ.clsAgence();
              // A fresh request object is used here. It carries only OE_PARAM, set first to the
              // agency code and later to the agency code and client id, so OE_A and OE_J from the
              // earlier step are not carried over.
              clsObjetEnvoi = new clsObjetEnvoi();
              clsObjetEnvoi.OE_PARAM = new[] { AG_CODEAGENCE };

              // Reads the agency row. Its AG_CINETAPIPWD and AG_CINETAPIKEY fields become the
              // credentials for the token request.
              clsAgences =  clsParametreWSBLL.pvgTableLabelAgenceCrypter(clsDonnee, clsObjetEnvoi);
              clsCinetpaytokens.Password = clsAgences.AG_CINETAPIPWD;
              clsCinetpaytokens.Apikey = clsAgences.AG_CINETAPIKEY;
              // The token request is made only when IsNetworkConnected returns true. Otherwise
              // clsCinetpays keeps the empty list created above.
              if (IsNetworkConnected()) clsCinetpays =  pvgDemendetoken(clsCinetpaytokens);

              var clsResultat1 = new System.Collections.Generic.List<TontineMobile.BOJ.clsResultat>();
              var clsResultat2 = new TontineMobile.BOJ.clsResultat();
              
              List<TontineMobile.BOJ.clsDataContact> lstdatacontact = new List<TontineMobile.BOJ.clsDataContact>();
              
              List<clsCinetpayContact> lstcontact = new List<TontineMobile.BOJ.clsCinetpayContact>();
              TontineMobile.BOJ.clsCinetpayContact clsCinetpayContact = new clsCinetpayContact();
              TontineMobile.BOJ.clsDataToken datacinetpaytoken = new clsDataToken();
              // Reads the data of the first token response.
              datacinetpaytoken = clsCinetpays[0].data;
              //Nom et prenoms de l'epargnant du versement
              clsObjetEnvoi.OE_PARAM = new[] { AG_CODEAGENCE, clsResultats[0].CL_IDCLIENT };
              // Loads the saver by agency code and the client id returned from the deposit. Every
              // row of the first table adds one name entry, and only the first entry is used for
              // the contact.
              foreach (System.Data.DataRow dr in clsTontinewebWSBLL.pvgChargerDansDataSetEPARGNANTJOURNALIERSelonId(clsDonnee, clsObjetEnvoi).Tables[0].Rows)
                clsResultat1.Add(new TontineMobile.BOJ.clsResultat { SL_NOM = dr["EJ_NOMEPARGNANTJOURNALIER"].ToString(), SL_PRENOMS = dr["EJ_PRENOMEPARGNANTJOURNALIER"].ToString() });
              
              clsCinetpayContact.email = "";
              clsCinetpayContact.prefix = "225";
              // The contact phone comes from the SM_TELEPHONE parameter, not from CL_TELEPHONE in
              // the deposit result.
              clsCinetpayContact.phone = SM_TELEPHONE;
              clsCinetpayContact.name = clsResultat1[0].SL_NOM;
              clsCinetpayContact.surname = clsResultat1[0].SL_PRENOMS;
              lstcontact.Add(clsCinetpayContact);

              // When this condition holds, clsResultat1 is replaced by a single entry with code
              // "00", result "FALSE" and a fixed French message. clsResultats is left untouched by
              // this step.
              if (lstdatacontact.Count == 0)
              {
                clsResultat1 = new System.Collections.Generic.List<TontineMobile.BOJ.clsResultat>();
                clsResultat2.SL_CODEMESSAGE = "00";
                clsResultat2.SL_RESULTAT = "FALSE";
                clsResultat2.SL_MESSAGE = "Le service n'est pas disponible (00) !!!";
                clsResultat1.Add(clsResultat2);
              }
            }
          }

          var clsGestionSMSWSBLL = new clsGestionSMSWSBLL();
          bool clsSMSGetDecisionEnvoi = false;
          // Asks, per agency, whether SMS notifications should be sent. The SMS step and the email
          // step both depend on this answer.
          clsSMSGetDecisionEnvoi = clsGestionSMSWSBLL.pvgDecisionEnvoiSMS(clsDonnee, AG_CODEAGENCE);

          // si l'operation  est fait SL_RESULTAT est VRAI, Numero tel existe
          if (clsResultats[0].SL_RESULTAT == "TRUE" & clsSMSGetDecisionEnvoi == true)
          {
            // An SMS is attempted only when the deposit result carries a phone number.
            if (clsResultats[0].CL_TELEPHONE != "")
            {
              clsSmsoutWSBLL clsSmsoutWSBLL = new clsSmsoutWSBLL();
              var clsParams = new TontineMobile.BOJ.clsParams();

              // The SMS type parameter is overwritten with "0005", and SL_LIBELLE1 is set to "C"
              // on the result before the SMS call. Both values go into pvgTraitementSms.
              TE_CODESMSTYPEOPERATION = "0005";
              clsResultats[0].SL_LIBELLE1 = "C";

              // Envoi du message
              clsParams = clsSmsoutWSBLL.pvgTraitementSms(clsDonnee, AG_CODEAGENCE, clsResultats[0].PV_CODEPOINTVENTE
                           , clsResultats[0].CO_CODECOMPTE, clsResultats[0].OB_NOMOBJET, clsResultats[0].CL_TELEPHONE
                           , OP_CODEOPERATEUR, DateTime.Parse(clsResultats[0].MC_DATEPIECE), ""
                           , clsResultats[0].CL_IDCLIENT, "", clsResultats[0].SL_MESSAGECLIENT
                           , TE_CODESMSTYPEOPERATION, "0", "01/01/1900", "0"
                           , "0", "N", "0"
                           , clsResultats[0].SL_LIBELLE1, clsResultats[0].SL_LIBELLE2
                           );

              // The SMS outcome is stored in separate API fields, so the deposit result keeps its
              // own SL_RESULTAT.
              clsResultats[0].SL_RESULTATAPI = clsParams.SL_RESULTAT;
              clsResultats[0].SL_MESSAGEAPI = clsParams.SL_MESSAGE;

              // When the SMS fails, the API message is appended to the client message after a
              // space, but SL_RESULTAT stays "TRUE". The finally block therefore does not mark the
              // deposit as failed.
              if (clsParams.SL_RESULTAT == "FALSE") clsResultats[0].SL_MESSAGE += " " + clsResultats[0].SL_MESSAGEAPI;
            }

            // Envoi SMAIL
            if (clsResultats[0].EJ_EMAIL != "")
            {
              // The subject, the body, the sender account and its password, and the recipient all
              // come from the deposit result.
              string ObjetEmail = clsResultats[0].SL_MESSAGEOBJET;
              string MessageEmail = clsResultats[0].SL_MESSAGECLIENT + " ";
              string EmailAgence = clsResultats[0].AG_EMAIL;
              string MotdepasseEmailAgence = clsResultats[0].AG_EMAILMOTDEPASSE;
              string EmailEpargnant = clsResultats[0].EJ_EMAIL;
              // The three attachment names are empty strings.
              string nomFichier1 = "";
              string nomFichier2 = "";
              string nomFichier3 = "";
              sendmail(ObjetEmail, MessageEmail, EmailAgence, MotdepasseEmailAgence, EmailEpargnant, nomFichier1, nomFichier2, nomFichier3);
            }
          }
        }
        catch (SqlException mException)
        {
          // A SQL error at any step, including after a successful deposit, puts a "FALSE" result
          // at index 0. That entry is what gets returned, with the exception text as its message.
          clsResultatOperation1 clsResultat = new clsResultatOperation1();
          clsResultat.SL_RESULTAT = "FALSE";
          clsResultat.SL_MESSAGE = mException.Message;
          clsResultats.Insert(0, clsResultat);
        }
        catch (Exception mException)
        {
          // Other exceptions are handled the same way as SQL errors. The insert at index 0 also
          // works when clsResultats is still the empty list created at the start.
          clsResultatOperation1 clsResultat = new clsResultatOperation1();
          clsResultat.SL_RESULTAT = "FALSE";
          clsResultat.SL_MESSAGE = mException.Message;
          clsResultats.Insert(0, clsResultat);
        }
        finally
        {
          // Only element 0 decides the outcome. A "FALSE" status from validation, the deposit or a
          // caught exception calls SetValue(false) before the transaction ends.
          if (clsResultats[0].SL_RESULTAT == "FALSE") clsObjetRetour.SetValue(false);
          // The negation of OR_BOOLEEN is passed to pvgTerminerTransaction, so the status set on
          // the line above decides how the transaction is closed.
          clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
        }
        // Returns the first result: the deposit result, possibly with SMS fields added, or the
        // error entry inserted by a catch block.
        return clsResultats[0];
      }
    }

  }

}
