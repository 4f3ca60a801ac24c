/*
 * Exposes four mobile service operations: uploading a signature, reading subscription details,
 * reading the agency behind a transaction, and listing operation types for an agency. Each one
 * checks its required string parameters in a fixed order. The first empty one is turned into an
 * error message through pvgMobileSystemeException and returned at once, before any transaction is
 * opened. When every check passes, the shared clsDonnee gets its key and user from the OE_D and
 * OE_X AppSettings. A transaction is then opened, the clsTontinewebWSBLL business call runs, and a
 * finally block always ends the transaction with a flag taken from clsObjetRetour.
 */
namespace TontineMobile.WCF
{
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;
	using System.Configuration;
	using System.Data;
	using System.Data.SqlClient;
	using System.Security.Cryptography;
	using System.ServiceModel;
	using System.Web;

	public partial class TontinewebClasse : ITontinewebClasse
	{
		#region "MOBILE WEB "
		/// <summary>
		/// Checks the parameters in this order: language, MAC address, login, password, operator
		/// type. Then it validates the login and password and uploads the signature, returning one
		/// clsMiccomptewebUserLogin that holds either the upload result or an error code and
		/// message.
		/// </summary>
		public TontineMobile.BOJ.clsMiccomptewebUserLogin pvgUploadSignature(string DATEJOURNEE, string SIGNATURE, string NOMSIGNATURE, string SL_LOGIN, string SL_MOTPASSE, string TYPEOPERATEUR, string LG_CODELANGUE, string OS_MACADRESSE)
		{
			// OR_BOOLEEN is read only in the finally block below, and nothing in this method
			// changes it.
			BOJ.clsObjetRetour clsObjetRetour = new BOJ.clsObjetRetour();
			List<BOJ.clsMiccomptewebResultat> olsResultatOUT =  new List<BOJ.clsMiccomptewebResultat>();

			BOJ.clsObjetEnvoi clsObjetEnvoi = new BOJ.clsObjetEnvoi();
			// The method returns element 0 of this list, whether that element comes from a
			// validation error, from the upload call or from a catch block.
			List<BOJ.clsMiccomptewebUserLogin> lstclsUserlogin = new List<BOJ.clsMiccomptewebUserLogin>();

			// Only the first empty parameter is reported. For example, with both language and
			// login empty, only the language code MSB0255 is looked up.
			if (string.IsNullOrEmpty(LG_CODELANGUE))
			{
				BOJ.clsMiccomptewebUserLogin clsUserlogineenr1 = new BOJ.clsMiccomptewebUserLogin();
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				// In these validation branches, clsObjetEnvoi has not yet been loaded from
				// AppSettings; that only happens inside the try block further down.
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				// The lookup returns a list of results, and only the first entry's code, result
				// flag and message are copied into the reply.
				olsResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
				clsUserlogineenr1.SL_CODEMESSAGE = olsResultatOUT[0].SL_CODEMESSAGE;
				clsUserlogineenr1.SL_RESULTAT = olsResultatOUT[0].SL_RESULTAT;
				clsUserlogineenr1.SL_MESSAGE = olsResultatOUT[0].SL_MESSAGE;
				lstclsUserlogin.Add(clsUserlogineenr1);
				return lstclsUserlogin[0];
			}
			else if (string.IsNullOrEmpty(OS_MACADRESSE))
			{
				BOJ.clsMiccomptewebUserLogin clsUserlogineenr1 = new BOJ.clsMiccomptewebUserLogin();
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				olsResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
				clsUserlogineenr1.SL_CODEMESSAGE = olsResultatOUT[0].SL_CODEMESSAGE;
				clsUserlogineenr1.SL_RESULTAT = olsResultatOUT[0].SL_RESULTAT;
				clsUserlogineenr1.SL_MESSAGE = olsResultatOUT[0].SL_MESSAGE;
				lstclsUserlogin.Add(clsUserlogineenr1);
				return lstclsUserlogin[0];
			} else if (string.IsNullOrEmpty(SL_LOGIN))
			{
				BOJ.clsMiccomptewebUserLogin clsUserlogineenr1 = new BOJ.clsMiccomptewebUserLogin();
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				olsResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
				clsUserlogineenr1.SL_CODEMESSAGE = olsResultatOUT[0].SL_CODEMESSAGE;
				clsUserlogineenr1.SL_RESULTAT = olsResultatOUT[0].SL_RESULTAT;
				clsUserlogineenr1.SL_MESSAGE = olsResultatOUT[0].SL_MESSAGE;
				lstclsUserlogin.Add(clsUserlogineenr1);
				return lstclsUserlogin[0];
			}
			else if (string.IsNullOrEmpty(SL_MOTPASSE))
			{
				BOJ.clsMiccomptewebUserLogin clsUserlogineenr1 = new BOJ.clsMiccomptewebUserLogin();
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				olsResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
				clsUserlogineenr1.SL_CODEMESSAGE = olsResultatOUT[0].SL_CODEMESSAGE;
				clsUserlogineenr1.SL_RESULTAT = olsResultatOUT[0].SL_RESULTAT;
				clsUserlogineenr1.SL_MESSAGE = olsResultatOUT[0].SL_MESSAGE;
				lstclsUserlogin.Add(clsUserlogineenr1);
				return lstclsUserlogin[0];			
			} else if (string.IsNullOrEmpty(TYPEOPERATEUR))
			{
				BOJ.clsMiccomptewebUserLogin clsUserlogineenr1 = new BOJ.clsMiccomptewebUserLogin();
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				olsResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0236", "01");
				clsUserlogineenr1.SL_CODEMESSAGE = olsResultatOUT[0].SL_CODEMESSAGE;
				clsUserlogineenr1.SL_RESULTAT = olsResultatOUT[0].SL_RESULTAT;
				clsUserlogineenr1.SL_MESSAGE = olsResultatOUT[0].SL_MESSAGE;
				lstclsUserlogin.Add(clsUserlogineenr1);
				return lstclsUserlogin[0];
			}
			else
			{
				// This point is reached only when language, MAC address, login, password and
				// operator type are all non-empty.
				try
				{
					// The key and user are set on the shared clsDonnee before the transaction
					// starts, so the connection it opens uses them.
					clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
					clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
					// Once started, the transaction is ended by the finally block on every exit,
					// including the early return and both catch blocks.
					clsDonnee.pvgDemarrerTransaction();
					// The business object is not declared in this scope, so this uses the
					// class-level clsTontinewebWSBLL instance rather than a new local one.
					olsResultatOUT = clsTontinewebWSBLL.pvgValidationduLogin(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTPASSE);
					// A "FALSE" result returns the login error as it is, and the signature is not
					// uploaded.
					if (olsResultatOUT[0].SL_RESULTAT == "FALSE")
					{
						BOJ.clsMiccomptewebUserLogin clsUserlogineenr1 = new BOJ.clsMiccomptewebUserLogin();
						clsUserlogineenr1.SL_CODEMESSAGE = olsResultatOUT[0].SL_CODEMESSAGE;
						clsUserlogineenr1.SL_RESULTAT = olsResultatOUT[0].SL_RESULTAT;
						clsUserlogineenr1.SL_MESSAGE = olsResultatOUT[0].SL_MESSAGE;
						return clsUserlogineenr1;
					}
				
					// SIGNATURE and NOMSIGNATURE are passed on as received. The list this call
					// returns replaces the empty one created at the start.
					lstclsUserlogin = clsTontinewebWSBLL.pvgUploadSignature(clsDonnee,SIGNATURE,NOMSIGNATURE, LG_CODELANGUE);

				}
				catch (SqlException ex)
				{
					// When an earlier call throws, the list is still the empty one created at the
					// start, so this entry becomes element 0 and is the one returned.
					BOJ.clsMiccomptewebUserLogin clsUserlogineenr = new BOJ.clsMiccomptewebUserLogin();
					clsUserlogineenr.SL_RESULTAT = "FALSE";
					clsUserlogineenr.SL_MESSAGE = ex.Message;

					lstclsUserlogin.Add(clsUserlogineenr);
				}
				catch (Exception ex)
				{
					// Any other failure is reported the same way. Its exception text goes to the
					// client as SL_MESSAGE, with no SL_CODEMESSAGE set.
					BOJ.clsMiccomptewebUserLogin clsUserlogineenr = new BOJ.clsMiccomptewebUserLogin();
					clsUserlogineenr.SL_RESULTAT = "FALSE";
					clsUserlogineenr.SL_MESSAGE = ex.Message;

					lstclsUserlogin.Add(clsUserlogineenr);
				}
				finally
				{
					// The flag passed is the negation of OR_BOOLEEN. No branch in this method sets
					// that flag, so success and failure both pass the same value.
					clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
				}



				// This runs after the finally block. The early login-failure return never reaches
				// it.
				return lstclsUserlogin[0];
			}

		}

		/// <summary>
		/// Reads subscription details for an agency and phone number. Language, agency, phone and
		/// operation type must all be non-empty, checked in that order. Any failure, including
		/// exceptions, is reported through the SL_* fields of the single returned object.
		/// </summary>
		public TontineMobile.BOJ.clsInfoSouscriptionMobile pvgInfoSousCriptionMobile(string AG_CODEAGENCE, string SO_TELEPHONE, string LG_CODELANGUE, string TYPEOPERATION)
		{

            //objet qui va contenir la valeur de retour
            BOJ.clsObjetRetour clsObjetRetour = new BOJ.clsObjetRetour();
			//utilisé pour etre initiliaser le login et le logout pour l'objet de connexion

            BOJ.clsObjetEnvoi objetEnvoi = new BOJ.clsObjetEnvoi();
            // Unlike the upload method, the configuration is loaded before validation, so even the
            // error lookups run with the configured key and user.
            objetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            objetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

            clsDonnee.vogCleCryptage = objetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = objetEnvoi.OE_X;

            //objet qui va contenur la valeur de retour de l'operation

            BOJ.clsInfoSouscriptionMobile olsMobileWeb = new BOJ.clsInfoSouscriptionMobile();


			List<BOJ.clsMiccomptewebResultat> olsListeResultatOUT = new List<BOJ.clsMiccomptewebResultat>();

			// The first empty parameter decides the code: language gives MSB0255, agency MSB0074,
			// phone MSB0241, operation type MSB0006.
			if (string.IsNullOrEmpty(LG_CODELANGUE))
			{
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = objetEnvoi.OE_D;
				olsListeResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

				olsMobileWeb.SL_CODEMESSAGE = olsListeResultatOUT[0].SL_CODEMESSAGE;
				olsMobileWeb.SL_RESULTAT = olsListeResultatOUT[0].SL_RESULTAT;
				olsMobileWeb.SL_MESSAGE = olsListeResultatOUT[0].SL_MESSAGE;
				return olsMobileWeb;

			}
			else if (string.IsNullOrEmpty(AG_CODEAGENCE))
			{
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = objetEnvoi.OE_D;
				olsListeResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");

				olsMobileWeb.SL_CODEMESSAGE = olsListeResultatOUT[0].SL_CODEMESSAGE;
				olsMobileWeb.SL_RESULTAT = olsListeResultatOUT[0].SL_RESULTAT;
				olsMobileWeb.SL_MESSAGE = olsListeResultatOUT[0].SL_MESSAGE;
				return olsMobileWeb;

			}
			else if (string.IsNullOrEmpty(SO_TELEPHONE))
			{
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = objetEnvoi.OE_D;
				olsListeResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");

				olsMobileWeb.SL_CODEMESSAGE = olsListeResultatOUT[0].SL_CODEMESSAGE;
				olsMobileWeb.SL_RESULTAT = olsListeResultatOUT[0].SL_RESULTAT;
				olsMobileWeb.SL_MESSAGE = olsListeResultatOUT[0].SL_MESSAGE;
				return olsMobileWeb;

			}
			else if (string.IsNullOrEmpty(TYPEOPERATION))
			{
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = objetEnvoi.OE_D;
				olsListeResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");

				olsMobileWeb.SL_CODEMESSAGE = olsListeResultatOUT[0].SL_CODEMESSAGE;
				olsMobileWeb.SL_RESULTAT = olsListeResultatOUT[0].SL_RESULTAT;
				olsMobileWeb.SL_MESSAGE = olsListeResultatOUT[0].SL_MESSAGE;
				return olsMobileWeb;

			}
			else
			{
				try
				{
					// The transaction is opened only after every parameter check has passed, so
					// the early returns above never need to end it.
					clsDonnee.pvgDemarrerTransaction();
					
					WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
					// The business result replaces olsMobileWeb completely, so any field set
					// before this call is not carried over.
					olsMobileWeb = clsTontinewebWSBLL.pvgInfoSousCriptionMobile(clsDonnee, AG_CODEAGENCE, SO_TELEPHONE, LG_CODELANGUE, TYPEOPERATION);

				}
				catch (SqlException ex)
				{
					// If the call throws, olsMobileWeb is still the instance created above, and
					// only its result flag and message are filled in.
					olsMobileWeb.SL_RESULTAT = "FALSE";
					olsMobileWeb.SL_MESSAGE = ex.Message;

				}
				catch (Exception ex)
				{
					olsMobileWeb.SL_RESULTAT = "FALSE";
					olsMobileWeb.SL_MESSAGE = ex.Message;
				}
				finally
				{
					// An exception, or a business result that reports "FALSE", marks
					// clsObjetRetour as failed. The negated flag then tells pvgTerminerTransaction
					// how to end the transaction.
					if (olsMobileWeb.SL_RESULTAT == "FALSE")
					{
						clsObjetRetour.SetValue(false);
					}

					clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
				}


				// Exceptions are not rethrown, so the caller always receives an object and has to
				// inspect SL_RESULTAT.
				return olsMobileWeb;
			}
		}


		/// <summary>
		/// Returns the agency and operation details for one transaction number. It follows the same
		/// shape as the subscription lookup: configuration first, then checks, then a transaction
		/// around the business call.
		/// </summary>
		public TontineMobile.BOJ.clsInfoSouscriptionMobile pvgInfoAgenceOperation(string LG_CODELANGUE, string DT_NUMEROTRANSACTION)
		{

			//objet qui va contenir la valeur de retour
			BOJ.clsObjetRetour clsObjetRetour = new BOJ.clsObjetRetour();
			//utilisé pour etre initiliaser le login et le logout pour l'objet de connexion

			BOJ.clsObjetEnvoi objetEnvoi = new BOJ.clsObjetEnvoi();
			objetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
			objetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

			clsDonnee.vogCleCryptage = objetEnvoi.OE_D;
			clsDonnee.vogUtilisateur = objetEnvoi.OE_X;

			//objet qui va contenur la valeur de retour de l'operation

			BOJ.clsInfoSouscriptionMobile olsMobileWeb = new BOJ.clsInfoSouscriptionMobile();


			List<BOJ.clsMiccomptewebResultat> olsListeResultatOUT = new List<BOJ.clsMiccomptewebResultat>();

			if (string.IsNullOrEmpty(LG_CODELANGUE))
			{
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = objetEnvoi.OE_D;
				olsListeResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

				olsMobileWeb.SL_CODEMESSAGE = olsListeResultatOUT[0].SL_CODEMESSAGE;
				olsMobileWeb.SL_RESULTAT = olsListeResultatOUT[0].SL_RESULTAT;
				olsMobileWeb.SL_MESSAGE = olsListeResultatOUT[0].SL_MESSAGE;
				return olsMobileWeb;

			}
			else if (string.IsNullOrEmpty(DT_NUMEROTRANSACTION))
			{
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = objetEnvoi.OE_D;
				// The error code MSB0074 is looked up, but the message it returns is replaced just
				// below with a fixed French text about the required transaction number.
				olsListeResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");

				olsMobileWeb.SL_CODEMESSAGE = olsListeResultatOUT[0].SL_CODEMESSAGE;
				olsMobileWeb.SL_RESULTAT = olsListeResultatOUT[0].SL_RESULTAT;
				olsMobileWeb.SL_MESSAGE = "Le numéro de transaction est obligatoire !!!";
				return olsMobileWeb;

			}

			else
			{
				try
				{
					// Both parameters are non-empty here. The transaction is opened only now.
					clsDonnee.pvgDemarrerTransaction();

					WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
					// Only the transaction number reaches the business layer. LG_CODELANGUE is
					// used for the validation messages alone.
					olsMobileWeb = clsTontinewebWSBLL.pvgInfoAgenceOperation(clsDonnee,  DT_NUMEROTRANSACTION);

				}
				catch (SqlException ex)
				{
					olsMobileWeb.SL_RESULTAT = "FALSE";
					olsMobileWeb.SL_MESSAGE = ex.Message;

				}
				catch (Exception ex)
				{
					olsMobileWeb.SL_RESULTAT = "FALSE";
					olsMobileWeb.SL_MESSAGE = ex.Message;
				}
				finally
				{
					// As in the subscription lookup, a "FALSE" result, whether from the business
					// layer or from a catch block, is what switches the flag passed on the next
					// line.
					if (olsMobileWeb.SL_RESULTAT == "FALSE")
					{
						clsObjetRetour.SetValue(false);
					}

					clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
				}


				return olsMobileWeb;
			}
		}

		/// <summary>
		/// Lists operation types, each with a code and a label, for an agency and an object name,
		/// after validating the session key. Every outcome comes back as a list, and errors arrive
		/// as a single entry carrying SL_RESULTAT "FALSE".
		/// </summary>
		public List<BOJ.clsTypeoperation> pvgChargerDansDataSet1Billetage(string DATEJOURNEE
																  ,string AG_CODEAGENCE
																  ,string OB_NOMOBJET
																   
																  ,string SL_LOGIN
																   
																  ,string SL_MOTDEPASSE
																   
																  ,string SL_CLESESSION
																  ,string SL_VERSIONAPK
																  ,string LG_CODELANGUE
																  ,string OS_MACADRESSE)
		{

			//objet qui va contenur la valeur de retour de l'operation

			BOJ.clsObjetRetour clsObjetRetour = new BOJ.clsObjetRetour();

			BOJ.clsObjetEnvoi clsObjetEnvoi = new BOJ.clsObjetEnvoi();

			List<BOJ.clsTypeoperation> lstclsTypeoperation = new List<BOJ.clsTypeoperation>();

			// This pre-created instance carries the reply for every validation error, for a failed
			// session check and for an empty table. Entries built from data rows get their own
			// instances instead.
			BOJ.clsTypeoperation clsBilletageenr = new BOJ.clsTypeoperation();

			List<BOJ.clsMiccomptewebResultat> olsResultatOUT = new List<BOJ.clsMiccomptewebResultat>();

			// Agency and object name are checked before language, so those two error lookups
			// receive LG_CODELANGUE as given. Then come MAC address, APK version, login, password
			// and session key.
			if (string.IsNullOrEmpty(AG_CODEAGENCE))
			{
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				olsResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
				clsBilletageenr.SL_CODEMESSAGE = olsResultatOUT[0].SL_CODEMESSAGE;
				clsBilletageenr.SL_RESULTAT = olsResultatOUT[0].SL_RESULTAT;
				clsBilletageenr.SL_MESSAGE = olsResultatOUT[0].SL_MESSAGE;
				lstclsTypeoperation.Add(clsBilletageenr);
				return lstclsTypeoperation;
			}
			else if (string.IsNullOrEmpty(OB_NOMOBJET))
			{
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				olsResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
				clsBilletageenr.SL_CODEMESSAGE = olsResultatOUT[0].SL_CODEMESSAGE;
				clsBilletageenr.SL_RESULTAT = olsResultatOUT[0].SL_RESULTAT;
				// The MSB0074 code is kept, but its message is replaced with a fixed French text
				// saying the object name is required.
				clsBilletageenr.SL_MESSAGE = "Le nom de l'objet est obligatoire !!!";
				lstclsTypeoperation.Add(clsBilletageenr);
				return lstclsTypeoperation;
			}
			else if (string.IsNullOrEmpty(LG_CODELANGUE))
			{
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				olsResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
				clsBilletageenr.SL_CODEMESSAGE = olsResultatOUT[0].SL_CODEMESSAGE;
				clsBilletageenr.SL_RESULTAT = olsResultatOUT[0].SL_RESULTAT;
				clsBilletageenr.SL_MESSAGE = olsResultatOUT[0].SL_MESSAGE;
				lstclsTypeoperation.Add(clsBilletageenr);
				return lstclsTypeoperation;
			}
			else if (string.IsNullOrEmpty(OS_MACADRESSE))
			{
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				olsResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
				clsBilletageenr.SL_CODEMESSAGE = olsResultatOUT[0].SL_CODEMESSAGE;
				clsBilletageenr.SL_RESULTAT = olsResultatOUT[0].SL_RESULTAT;
				clsBilletageenr.SL_MESSAGE = olsResultatOUT[0].SL_MESSAGE;
				lstclsTypeoperation.Add(clsBilletageenr);
				return lstclsTypeoperation;
			}
			else if (string.IsNullOrEmpty(SL_VERSIONAPK))
			{
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				// An empty APK version is reported with MSB0001. The version itself is passed on
				// to the session check further down.
				olsResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
				clsBilletageenr.SL_CODEMESSAGE = olsResultatOUT[0].SL_CODEMESSAGE;
				clsBilletageenr.SL_RESULTAT = olsResultatOUT[0].SL_RESULTAT;
				clsBilletageenr.SL_MESSAGE = olsResultatOUT[0].SL_MESSAGE;
				lstclsTypeoperation.Add(clsBilletageenr);
				return lstclsTypeoperation;
			}
			else if (string.IsNullOrEmpty(SL_LOGIN))
			{
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				olsResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
				clsBilletageenr.SL_CODEMESSAGE = olsResultatOUT[0].SL_CODEMESSAGE;
				clsBilletageenr.SL_RESULTAT = olsResultatOUT[0].SL_RESULTAT;
				clsBilletageenr.SL_MESSAGE = olsResultatOUT[0].SL_MESSAGE;
				lstclsTypeoperation.Add(clsBilletageenr);
				return lstclsTypeoperation;
			}
			else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
			{
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				olsResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
				clsBilletageenr.SL_CODEMESSAGE = olsResultatOUT[0].SL_CODEMESSAGE;
				clsBilletageenr.SL_RESULTAT = olsResultatOUT[0].SL_RESULTAT;
				clsBilletageenr.SL_MESSAGE = olsResultatOUT[0].SL_MESSAGE;
				lstclsTypeoperation.Add(clsBilletageenr);
				return lstclsTypeoperation;
			}
			else if (string.IsNullOrEmpty(SL_CLESESSION))
			{
				WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
				clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
				olsResultatOUT = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
				clsBilletageenr.SL_CODEMESSAGE = olsResultatOUT[0].SL_CODEMESSAGE;
				clsBilletageenr.SL_RESULTAT = olsResultatOUT[0].SL_RESULTAT;
				clsBilletageenr.SL_MESSAGE = olsResultatOUT[0].SL_MESSAGE;
				lstclsTypeoperation.Add(clsBilletageenr);
				return lstclsTypeoperation;
			}
			else
			{
				// This is reached only when all eight checked parameters are non-empty. The
				// configuration is loaded here, just before the transaction opens.
				try
				{
					clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
					clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
					clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
					clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
					clsDonnee.pvgDemarrerTransaction();
					WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new WSBLL.clsTontinewebWSBLL();
					// The login, password, session key and APK version are validated together,
					// with the extra argument "03" passed along with them.
					olsResultatOUT = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
					// A rejected session returns one error entry. The finally block still ends the
					// transaction that was just opened.
					if (olsResultatOUT[0].SL_RESULTAT == "FALSE")
					{
						clsBilletageenr.SL_CODEMESSAGE = olsResultatOUT[0].SL_CODEMESSAGE;
						clsBilletageenr.SL_RESULTAT = olsResultatOUT[0].SL_RESULTAT;
						clsBilletageenr.SL_MESSAGE = olsResultatOUT[0].SL_MESSAGE;
						lstclsTypeoperation.Add(clsBilletageenr);
						return lstclsTypeoperation;
					}
					// The business layer receives the agency code and the object name through
					// OE_PARAM, in that order.
					clsObjetEnvoi.OE_PARAM = new string[] { AG_CODEAGENCE, OB_NOMOBJET };
					DataSet Ods_Tableau = new DataSet();

					Ods_Tableau = clsTontinewebWSBLL.pvgChargerDansDataSet1Billetage(clsDonnee, clsObjetEnvoi);

					// Only the first table of the returned DataSet is read. Each row becomes one
					// success entry.
					if (Ods_Tableau.Tables[0].Rows.Count > 0)
					{
						foreach (DataRow Odr_Ligne in Ods_Tableau.Tables[0].Rows)
						{
							// A new instance is made for every row; reusing one object would leave
							// the list holding the same reference many times. For example, three
							// rows give three entries, each with code "00" and result "TRUE".
							clsBilletageenr = new BOJ.clsTypeoperation();
							clsBilletageenr.TO_CODETYPEOPERATION = Odr_Ligne["TO_CODETYPEOPERATION"].ToString();
							clsBilletageenr.TO_LIBELLE = Odr_Ligne["TO_LIBELLE"].ToString();
						
							clsBilletageenr.SL_CODEMESSAGE = "00";
							clsBilletageenr.SL_RESULTAT = "TRUE";
							clsBilletageenr.SL_MESSAGE = "Opération réalisée avec succès !!!";

							lstclsTypeoperation.Add(clsBilletageenr);
						}

					}
					else
					{
						
						// No rows gives a single entry with code "99" and result "FALSE". It is
						// not treated as an exception, so OR_BOOLEEN stays unchanged.
						clsBilletageenr.SL_CODEMESSAGE = "99";
						clsBilletageenr.SL_RESULTAT = "FALSE";
						clsBilletageenr.SL_MESSAGE = "Aucun enregistrement trouvé !!!";
						lstclsTypeoperation.Add(clsBilletageenr);
					}
				}
				catch (SqlException ex)
				{
					// The list is replaced by a single error entry, which drops any rows already
					// added before the exception. The failure is also recorded in clsObjetRetour
					// for the finally block.
					clsObjetRetour.SetValueMessage(false, ex.Message);
					clsBilletageenr = new BOJ.clsTypeoperation();
					clsBilletageenr.SL_RESULTAT = "FALSE";
					clsBilletageenr.SL_MESSAGE = ex.Message;
					lstclsTypeoperation = new List<BOJ.clsTypeoperation> { clsBilletageenr };
				}
				catch (Exception ex)
				{
					clsObjetRetour.SetValueMessage(false, ex.Message);
					clsBilletageenr = new BOJ.clsTypeoperation();
					clsBilletageenr.SL_RESULTAT = "FALSE";
					clsBilletageenr.SL_MESSAGE = ex.Message;
					lstclsTypeoperation = new List<BOJ.clsTypeoperation> { clsBilletageenr };
				}
				finally
				{
					// In this method only the catch blocks change OR_BOOLEEN. The "FALSE" entries
					// from a rejected session or an empty table do not change the flag passed
					// here.
					clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
				}

				// The list always holds at least one entry when it is returned.
				return lstclsTypeoperation;
			}
		}
		#endregion "MOBILE WEB "

	}
}
