/*
 * Creates a tontine client from a mobile request, returning the first failure found or the
 * creation result as one clsMiccomptewebmotpasseoublie. Argument checks run first, in a fixed
 * order, then a count query through clsJourneetravailWSBLL for the agency and day, then more
 * argument checks. Inside a database transaction it checks the session key and the MAC-address
 * licence, uppercases the text fields and calls clsTontinewebWSBLL.pvgCreationClientTontine. After
 * a TRUE result, and if clsGestionSMSWSBLL allows it for the agency, an SMS and an email go out.
 * The shared clsDonnee carries the configured values into every business call, and a finally block
 * ends the transaction based on the first result's SL_RESULTAT.
 */
namespace TontineMobile.WCF
{
	using System;
	using System.Collections.Generic;
	using System.Data.SqlClient;

	using TontineMobile.WSBLL;
	using TontineMobile.BOJ;
	using WEB.WSTOOLS;
	using TontineMobile.WSTOOLS;

	public partial class TontinewebClasse : ITontinewebClasse
	{
		/// <summary>
		/// Every field arrives as a string, dates included, so checking and parsing happen here.
		/// The first failing check in the chain decides the message, so moving a check changes
		/// which error a caller sees when several fields are wrong. EJ_BOITEPOSTALE, EJ_FAX,
		/// EJ_EMAIL, EJ_SITEWEB, EJ_NUMPIECE, EJ_DATEEXPIRATIONPIECE, PI_CODEPIECE and MI_VALEUR
		/// are never tested for emptiness here.
		/// </summary>
		public clsMiccomptewebmotpasseoublie pvgCreationClientTontine(string DATEJOURNEE, string AG_CODEAGENCE, 
																			string OP_CODEOPERATEUR, string CO_CODECOMMUNE,
																			string EJ_ADRESSEGEOGRAPHIQUE, string PY_CODEPAYSNATIONALITE, 
																			string SM_CODESITUATIONMATRIMONIALE, string PF_CODEPROFESSION, 
																			string PI_CODEPIECE, string EJ_BOITEPOSTALE, 
																			string EJ_NOMEPARGNANTJOURNALIER, string EJ_PRENOMEPARGNANTJOURNALIER, 
																			string EJ_DATENAISSANCE, string EJ_LIEUNAISSANCE, 
																			string EJ_TELEPHONE, string EJ_FAX, 
																			string EJ_EMAIL, string EJ_SITEWEB, string EJ_NUMPIECE, 
																			string EJ_DATEEXPIRATIONPIECE, string EJ_REGIMEMATRIMONIALE, string EJ_NBENFANT, 
																			string CM_IDCOMMERCIAL, string MI_VALEUR, 
																			string EJ_LONGITUDELATIITUDE, string TYPEOPERATION, string SL_LOGIN, 
																			string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
		{
			// Used only in the finally block, where a FALSE first result switches it off before
			// the transaction is ended.
			clsObjetRetour clsObjetRetour = new clsObjetRetour();
						
			// Carries the two configuration values plus, later, the agency code and parsed day
			// that the working-day count query reads.
			clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();

			//--------------------------------------------------------------------------------------------------------------------
			//Récupération de la chaine de connexion
			clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
			// Both values are read again on every call, so a changed AppSettings entry takes
			// effect on the next request.
			clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
			// The business objects below receive clsDonnee rather than clsObjetEnvoi, so the key
			// and user must be copied onto it before any of them is called.
			clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
			clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

			// Every exit returns element 0 of this list. Early exits add the local response
			// object, and on the success path the list is replaced by the business layer's own
			// list.
			List<clsMiccomptewebmotpasseoublie> Liste_clsMiccomptewebmotpasseoublie = new List<clsMiccomptewebmotpasseoublie>();

			// The single response object filled on every rejection path and on the exception
			// paths. It holds only SL_CODEMESSAGE, SL_RESULTAT and SL_MESSAGE unless the business
			// layer's list replaces it.
			clsMiccomptewebmotpasseoublie clsMiccomptewebmotpasseoublie = new clsMiccomptewebmotpasseoublie();

			// Receives the code, result and message lists returned by pvgMobileSystemeException,
			// pvgValidationdelaCledeSession and pvgValidationdelaLicence, which are always read at
			// index 0.
			List<clsMiccomptewebResultat> Liste_clsMiccomptewebResultat = new List<clsMiccomptewebResultat>();


			//--------------------------------------------------------------------------------------------------------------------
			//Gestion des cas NULL
			if (string.IsNullOrEmpty(EJ_LONGITUDELATIITUDE)) EJ_LONGITUDELATIITUDE = "0";
			// Defaulting happens before the validation chain, so an empty or null child count
			// reaches the later checks and the business call as "0" instead of being rejected for
			// emptiness.
			if (string.IsNullOrEmpty(EJ_NBENFANT)) EJ_NBENFANT = "0";
			//--------------------------------------------------------------------------------------------------------------------
			//Validation version apk
			if (String.IsNullOrEmpty(SL_VERSIONAPK))
			{

				
				// Each rejection branch follows the same pattern: a new clsTontinewebWSBLL, the
				// key copied again onto clsDonnee, a message looked up by code and language with
				// "01", and three fields copied into the response. A missing APK version is tested
				// first and answers MSB0001.
				clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				// Index 0 is read without a count check, so the lookup is relied on to return at
				// least one entry for each code used here.
				Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
				clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
				clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
				clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
				Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
				return Liste_clsMiccomptewebmotpasseoublie[0];
			}
			//--------------------------------------------------------------------------------------------------------------------
			//Validation langue
			else if (String.IsNullOrEmpty(LG_CODELANGUE))
			{


				// LG_CODELANGUE is empty in this branch but is still passed to the lookup, so the
				// MSB0255 text comes from whatever pvgMobileSystemeException yields for an empty
				// language.
				clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
				clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
				clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
				clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
				Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
				return Liste_clsMiccomptewebmotpasseoublie[0];
			}
			//--------------------------------------------------------------------------------------------------------------------
			//Validation adresse MAC
			else if (string.IsNullOrEmpty(OS_MACADRESSE))
			{


				// The MAC address must be present now because pvgValidationdelaLicence receives it
				// inside the transaction. Without it the request stops here with MSB0241.
				clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
				clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
				clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
				clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
				Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
				return Liste_clsMiccomptewebmotpasseoublie[0];
			}
			//--------------------------------------------------------------------------------------------------------------------
			//Validation agence
			else if (String.IsNullOrEmpty(AG_CODEAGENCE))
			{


				// The agency code is needed for the working-day count, the SMS decision and the
				// creation call. MSB0074 is also the code returned when OP_CODEOPERATEUR is empty.
				clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
				clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
				clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
				clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
				Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
				return Liste_clsMiccomptewebmotpasseoublie[0];
			}
			//--------------------------------------------------------------------------------------------------------------------
			//Validation NOM
			else if (String.IsNullOrEmpty(EJ_NOMEPARGNANTJOURNALIER))
			{


				// Both name parts are required here because they are uppercased later with no null
				// guard. An empty last name gives MSB0066.
				clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0066", "01");
				clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
				clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
				clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
				Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
				return Liste_clsMiccomptewebmotpasseoublie[0];
			}
			//--------------------------------------------------------------------------------------------------------------------
			//Validation PRENON
			else if (String.IsNullOrEmpty(EJ_PRENOMEPARGNANTJOURNALIER))
			{


				// An empty first name gives MSB0067.
				clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0067", "01");
				clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
				clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
				clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
				Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
				return Liste_clsMiccomptewebmotpasseoublie[0];
			}
			//--------------------------------------------------------------------------------------------------------------------
			//Validation date naissance
			else if (String.IsNullOrEmpty(EJ_DATENAISSANCE))
			{


				// Birth date is checked in two steps: empty gives MSB0014, then a value that fails
				// pvgTestSiDate1 gives MSB0015.
				clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
				clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
				clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
				clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
				Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
				return Liste_clsMiccomptewebmotpasseoublie[0];
			}
			else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(EJ_DATENAISSANCE))
			{


				// Only the pvgTestSiDate1 result is checked. EJ_DATENAISSANCE itself is never
				// parsed here and goes to the business layer as the original string.
				clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
				clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
				clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
				clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
				Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
				return Liste_clsMiccomptewebmotpasseoublie[0];
			}
			//--------------------------------------------------------------------------------------------------------------------
			//Validation date journee
			else if (String.IsNullOrEmpty(DATEJOURNEE))
			{


				// DATEJOURNEE reuses the birth-date codes, MSB0014 for empty and MSB0015 for an
				// invalid value, so the caller gets the same message for either date.
				clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
				clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
				clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
				clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
				Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
				return Liste_clsMiccomptewebmotpasseoublie[0];
			}
			else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE))
			{


				// This check must come before the else block, which calls DateTime.Parse on
				// DATEJOURNEE. That parse uses the current culture, so it relies on pvgTestSiDate1
				// accepting only strings that Parse also accepts.
				clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
				clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
				clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
				clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
				Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
				return Liste_clsMiccomptewebmotpasseoublie[0];
			}
			else
			{
				
				// First check that reads data and not just the arguments. It runs outside the
				// later try block, so an exception from the parse or the count query leaves the
				// method without a response object.
				clsJourneetravailWSBLL clsJourneetravailWSBLL = new clsJourneetravailWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				clsObjetEnvoi.OE_A = AG_CODEAGENCE;
				// The agency and parsed day set on clsObjetEnvoi are what
				// pvgValeurScalaireRequeteCount2 reads. Both must be assigned before the call on
				// the next line.
				clsObjetEnvoi.OE_J = DateTime.Parse(DATEJOURNEE);

				// The result is compared as text, so only the exact string "0" stops the request
				// with GNE0076. Any other string, for example "1" or even "00", lets the checks
				// continue.
				if (clsJourneetravailWSBLL.pvgValeurScalaireRequeteCount2(clsDonnee, clsObjetEnvoi) == "0")
				{

					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "GNE0076", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation TELEPHONE
				else if (string.IsNullOrEmpty(EJ_TELEPHONE))
				{


					// Phone number checks run in order: empty (MSB0010), then any space (MSB0011),
					// then any hyphen or slash (both MSB0012).
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0010", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				else if (EJ_TELEPHONE.Replace(" ", "") != EJ_TELEPHONE)
				{

					clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					// A string changed by removing spaces must have contained one. For example,
					// "07 12" becomes "0712", which differs, so MSB0011 is returned.
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0011", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				else if (EJ_TELEPHONE.Replace("-", "") != EJ_TELEPHONE)
				{

					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					// Same comparison for a hyphen. For example, "07-12" becomes "0712" and is
					// rejected with MSB0012.
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0012", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				else if (EJ_TELEPHONE.Replace("/", "") != EJ_TELEPHONE)
				{


					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					// A slash gets the same code as a hyphen, MSB0012. After these three checks
					// the number has no space, hyphen or slash, which the 8-character test in the
					// SMS block relies on.
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0012", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation lieu de naissance
				else if (string.IsNullOrEmpty(EJ_LIEUNAISSANCE))
				{

					
					// Birth place is required because it is uppercased with no null guard. An
					// empty value gives MSB0081.
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0081", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation TYPEOPERATION
				else if (string.IsNullOrEmpty(TYPEOPERATION))
				{

					
					// An empty TYPEOPERATION gives MSB0006 here. A non-empty value other than "01"
					// is rejected later with MSB0034, so the two messages stay distinct.
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation REGIMEMATRIMONIALE
				else if (string.IsNullOrEmpty(EJ_REGIMEMATRIMONIALE))
				{

					
					// The marital regime is uppercased later with no null guard, so an empty value
					// must stop here with MSB0082.
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0082", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation PY_CODEPAYSNATIONALITE
				else if (string.IsNullOrEmpty(PY_CODEPAYSNATIONALITE))
				{

					
					// An empty nationality country code gives MSB0084.
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0084", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation EJ_ADRESSEGEOGRAPHIQUE
				else if (string.IsNullOrEmpty(EJ_ADRESSEGEOGRAPHIQUE))
				{

					
					// The geographic address is uppercased directly later, so an empty value must
					// stop here with MSB0085.
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0085", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation operateur
				else if (string.IsNullOrEmpty(OP_CODEOPERATEUR))
				{

					
					// An empty operator code gives MSB0074, the same code as an empty agency. The
					// operator code is also passed to the SMS call.
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation commune
				else if (string.IsNullOrEmpty(CO_CODECOMMUNE))
				{

					
					// An empty commune code gives MSB0072.
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0072", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation PROFESSION
				else if (string.IsNullOrEmpty(PF_CODEPROFESSION))
				{

					
					// An empty profession code gives MSB0086.
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0086", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation operation
				else if (TYPEOPERATION != "01")
				{

					
					clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new clsMiccomptewebUserLogin();
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					// The comparison is ordinal and case-sensitive, so only the exact text "01"
					// passes. For example, "1" or " 01" is answered with MSB0034.
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0034", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation IdCommercial
				else if (string.IsNullOrEmpty(CM_IDCOMMERCIAL))
				{

					
					clsMiccomptewebUserLogin clsMiccomptewebUserLogin = new clsMiccomptewebUserLogin();
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					// An empty commercial identifier gives MSB0268.
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0268", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation SITUATION MATRIMONIALE
				else if (string.IsNullOrEmpty(SM_CODESITUATIONMATRIMONIALE))
				{

					
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					// An empty marital situation code gives MSB0087.
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0087", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation NOMBRE ENFANT
				else if (string.IsNullOrEmpty(EJ_NBENFANT))
				{

					
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					// Because of the defaulting near the top, the child count arrives here as "0"
					// when it was empty. MSB0270 is the code tied to this emptiness check.
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0270", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				else if (TontineMobile.WSTOOLS.clsChaineCaractere.ClasseChaineCaractere.isLetter(EJ_NBENFANT))
				{

					
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					// The character test comes from ClasseChaineCaractere.isLetter. When it
					// returns true for the child count, MSB0271 is returned. No parse to a number
					// happens here, and the value goes on as a string.
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0271", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation login
				else if (string.IsNullOrEmpty(SL_LOGIN))
				{

					
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					// The login, password and session key are the last argument checks (MSB0003,
					// MSB0004, MSB0005) because pvgValidationdelaCledeSession needs all three
					// inside the transaction.
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation mot de passe
				else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
				{

					
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				//--------------------------------------------------------------------------------------------------------------------
				//Validation cle session
				else if (string.IsNullOrEmpty(SL_CLESESSION))
				{

					
					// An empty session key gives MSB0005. After this branch every required field
					// has been checked and the transaction path begins.
					clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
					clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
					clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
					clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
					Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
				else
				{


					// Everything below runs between pvgDemarrerTransaction and the finally block's
					// pvgTerminerTransaction. Returns inside the try still pass through finally,
					// so the transaction is ended on every exit from here.
					try
					{
						//--------------------------------------------------------------------------------------------------------------------
						//Début transaction
						clsDonnee.pvgDemarrerTransaction();

						clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
						// Session validation comes before the licence check. A FALSE result
						// returns its message directly, and finally then sees FALSE at index 0.
						Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
						if (Liste_clsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
						{
							clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
							clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
							clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
							Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
							return Liste_clsMiccomptewebmotpasseoublie[0];
						}

						// The licence check uses the MAC address validated earlier. The response
						// object returned on these two early exits only ever receives the three
						// message fields, so it holds no agency mail password.
						Liste_clsMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");
						if (Liste_clsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
						{
							clsMiccomptewebmotpasseoublie.SL_CODEMESSAGE = Liste_clsMiccomptewebResultat[0].SL_CODEMESSAGE;
							clsMiccomptewebmotpasseoublie.SL_RESULTAT = Liste_clsMiccomptewebResultat[0].SL_RESULTAT;
							clsMiccomptewebmotpasseoublie.SL_MESSAGE = Liste_clsMiccomptewebResultat[0].SL_MESSAGE;
							Liste_clsMiccomptewebmotpasseoublie.Add(clsMiccomptewebmotpasseoublie);
							return Liste_clsMiccomptewebmotpasseoublie[0];
						}

						// These four fields were checked as non-empty above, so ToUpper is called
						// directly. ToUpper uses the current culture.
						EJ_ADRESSEGEOGRAPHIQUE = EJ_ADRESSEGEOGRAPHIQUE.ToUpper();
						// Optional fields are coalesced to "" before uppercasing, so a null
						// becomes an empty string in the business call. EJ_FAX and EJ_EMAIL keep
						// their case.
						EJ_BOITEPOSTALE = (EJ_BOITEPOSTALE ?? "").ToUpper();
						EJ_NOMEPARGNANTJOURNALIER = EJ_NOMEPARGNANTJOURNALIER.ToUpper();
						EJ_PRENOMEPARGNANTJOURNALIER = EJ_PRENOMEPARGNANTJOURNALIER.ToUpper();
						EJ_LIEUNAISSANCE = EJ_LIEUNAISSANCE.ToUpper();
						EJ_SITEWEB = (EJ_SITEWEB ?? "").ToUpper();
						EJ_NUMPIECE = (EJ_NUMPIECE ?? "").ToUpper();
						EJ_REGIMEMATRIMONIALE = EJ_REGIMEMATRIMONIALE.ToUpper();

						// From here the list is the business layer's own list, and its element 0
						// supplies the SMS and email data and the result. DATEJOURNEE and
						// EJ_DATENAISSANCE are passed as the original strings.
						Liste_clsMiccomptewebmotpasseoublie = clsTontinewebWSBLL.pvgCreationClientTontine(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, OP_CODEOPERATEUR,
																									CO_CODECOMMUNE, EJ_ADRESSEGEOGRAPHIQUE,
																									PY_CODEPAYSNATIONALITE, SM_CODESITUATIONMATRIMONIALE,
																									PF_CODEPROFESSION, PI_CODEPIECE, EJ_BOITEPOSTALE, EJ_NOMEPARGNANTJOURNALIER,
																									EJ_PRENOMEPARGNANTJOURNALIER, DATEJOURNEE, EJ_DATENAISSANCE, EJ_LIEUNAISSANCE,
																									EJ_TELEPHONE, EJ_FAX, EJ_EMAIL, EJ_SITEWEB, EJ_NUMPIECE, EJ_DATEEXPIRATIONPIECE,
																									EJ_REGIMEMATRIMONIALE, EJ_NBENFANT, CM_IDCOMMERCIAL, MI_VALEUR,
																									EJ_LONGITUDELATIITUDE, TYPEOPERATION);

						//--------------------------------------------------------------------------------------------------------------------
						//Emission SMS
						TontineMobile.WSBLL.clsGestionSMSWSBLL clsGestionSMSWSBLL = new clsGestionSMSWSBLL();
						Boolean VW_EMETTREMESSAGE = false;
						// The SMS decision is made for each agency. If it is false, neither the
						// SMS nor the email is sent, even after a successful creation.
						VW_EMETTREMESSAGE = clsGestionSMSWSBLL.pvgDecisionEnvoiSMS(clsDonnee, AG_CODEAGENCE);
						// The non-short-circuit & evaluates both boolean operands. Both must be
						// true, with SL_RESULTAT exactly "TRUE", for any message to go out.
						if ((Liste_clsMiccomptewebmotpasseoublie[0].SL_RESULTAT == "TRUE") & ((VW_EMETTREMESSAGE)))
						{
							// EJ_TELEPHONE has already passed the non-empty check, so this block
							// runs whenever the outer condition holds.
							if (EJ_TELEPHONE != "")
							{
								
								clsSmsoutWSBLL clsSmsoutWSBLL = new clsSmsoutWSBLL();
								// Only an exactly 8-character number gets the prefix. For example,
								// "12345678" becomes "0022512345678", while a 10-character number
								// is sent unchanged. The change affects only the SMS.
								if (EJ_TELEPHONE.Length == 8) EJ_TELEPHONE = "00225" + EJ_TELEPHONE;
								clsParams clsParams = new clsParams();
								// The point of sale, account, object name, client id, client
								// message and both labels come from the creation result. The rest
								// are fixed literals passed through as written. RP_DATE is parsed
								// here, so an unparsable date throws into the catch below.
								clsParams = clsSmsoutWSBLL.pvgTraitementSms(clsDonnee, AG_CODEAGENCE, Liste_clsMiccomptewebmotpasseoublie[0].PV_CODEPOINTVENTE, Liste_clsMiccomptewebmotpasseoublie[0].CO_CODECOMPTE, Liste_clsMiccomptewebmotpasseoublie[0].OB_NOMOBJET, EJ_TELEPHONE, OP_CODEOPERATEUR, DateTime.Parse(Liste_clsMiccomptewebmotpasseoublie[0].RP_DATE), "", Liste_clsMiccomptewebmotpasseoublie[0].CL_IDCLIENT, "", Liste_clsMiccomptewebmotpasseoublie[0].SL_MESSAGECLIENT, "0008", "0", "01/01/1900", "0", "0", "N", "0", Liste_clsMiccomptewebmotpasseoublie[0].SL_LIBELLE1, Liste_clsMiccomptewebmotpasseoublie[0].SL_LIBELLE2);
								// The SMS outcome is recorded apart from SL_RESULTAT, so an SMS
								// failure leaves the creation counted as a success.
								Liste_clsMiccomptewebmotpasseoublie[0].SL_RESULTATAPI = clsParams.SL_RESULTAT;
								Liste_clsMiccomptewebmotpasseoublie[0].SL_MESSAGEAPI = clsParams.SL_MESSAGE;
								// On a FALSE SMS result, the API message is appended after a
								// space. For example, "Compte créé" with API text "Echec" becomes
								// "Compte créé Echec".
								if (clsParams.SL_RESULTAT == "FALSE") Liste_clsMiccomptewebmotpasseoublie[0].SL_MESSAGE = Liste_clsMiccomptewebmotpasseoublie[0].SL_MESSAGE + " " + Liste_clsMiccomptewebmotpasseoublie[0].SL_MESSAGEAPI;
							}
							//--------------------------------------------------------------------------------------------------------------------
							//Emission email
							if (EJ_EMAIL != "" && Liste_clsMiccomptewebmotpasseoublie[0].AG_EMAIL != "" && Liste_clsMiccomptewebmotpasseoublie[0].AG_EMAILMOTDEPASSE != "")
							{
								// The email needs a non-empty client address and both agency mail
								// settings. The test compares against "" only, so it does not
								// catch a null EJ_EMAIL.
								string SL_MESSAGEOBJET = Liste_clsMiccomptewebmotpasseoublie[0].SL_MESSAGEOBJET;
								// The trailing space is added to the client message before it
								// becomes the mail body.
								string SL_MESSAGECLIENT = Liste_clsMiccomptewebmotpasseoublie[0].SL_MESSAGECLIENT + " ";
								string From_Email_Address = Liste_clsMiccomptewebmotpasseoublie[0].AG_EMAIL;
								string GB_EMAIL = Liste_clsMiccomptewebmotpasseoublie[0].AG_EMAILMOTDEPASSE;
								string _To = EJ_EMAIL;
								string FN_CHEMIN1 = "";
								string FN_CHEMIN2 = "";
								string FN_CHEMIN3 = "";
								// sendmail receives the subject, the body, the agency sender
								// address and its mail password, the recipient and three empty
								// FN_CHEMIN strings.
								sendmail(SL_MESSAGEOBJET, SL_MESSAGECLIENT, From_Email_Address,
												GB_EMAIL, _To, FN_CHEMIN1, FN_CHEMIN2, FN_CHEMIN3);

							}
						}

					}
					catch (SqlException ex)
					{
						// SqlException derives from Exception, so this clause must come before the
						// general one or the compiler rejects the order. Both handlers currently
						// do the same thing.
						clsMiccomptewebmotpasseoublie.SL_RESULTAT = "FALSE";
						clsMiccomptewebmotpasseoublie.SL_MESSAGE = ex.Message;
						// Inserting at index 0 puts the error object in front of any
						// business-layer entries. The finally block and the final return both read
						// that index and so see FALSE and the exception message.
						Liste_clsMiccomptewebmotpasseoublie.Insert(0, clsMiccomptewebmotpasseoublie);
					}
					catch (Exception ex)
					{
						clsMiccomptewebmotpasseoublie.SL_RESULTAT = "FALSE";
						clsMiccomptewebmotpasseoublie.SL_MESSAGE = ex.Message;
						// Same insertion as for SQL errors, so any exception thrown inside the try
						// ends the transaction through the FALSE branch of finally.
						Liste_clsMiccomptewebmotpasseoublie.Insert(0, clsMiccomptewebmotpasseoublie);
					}
					finally
					{
						//--------------------------------------------------------------------------------------------------------------------
						//Fin transaction
						if (Liste_clsMiccomptewebmotpasseoublie[0].SL_RESULTAT == "FALSE")
						{
							// A FALSE first result sets OR_BOOLEEN to false, so the next call
							// receives true. When the result is not FALSE, OR_BOOLEEN keeps
							// whatever value clsObjetRetour was constructed with.
							clsObjetRetour.SetValue(false);
						}
						// Runs on every exit from the try, including the session and licence
						// returns, so the transaction started above is always passed to
						// pvgTerminerTransaction before the method leaves.
						clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
					}
					//Le mot de passe de la messagerie de l'agence ne sort pas du service
					Liste_clsMiccomptewebmotpasseoublie[0].AG_EMAILMOTDEPASSE = "";
					// Reached after success, or after a caught exception. Either way the object
					// returned is element 0, with its mail password already blanked.
					return Liste_clsMiccomptewebmotpasseoublie[0];
				}
			}
		}
	}

}
