/*
 * Exposes three operations for storing and reading the photo and signature of a daily saver
 * ("épargnant journalier"), each returning status fields SL_CODEMESSAGE, SL_RESULTAT and
 * SL_MESSAGE instead of throwing. The two add methods check required strings in a fixed order,
 * decode the Base64 images and call clsTontinewebWSBLL.pvgAjouterPhotoEpargnant inside a
 * transaction opened and closed on the shared clsDonnee. The mobile add also validates login and
 * password inside that transaction, while the maintenance add skips that step. The two read
 * methods open a connection on clsDonnee, map BLL results into
 * clsTontineEpargnantJournalierphotoDTO objects and always disconnect in finally. Every method
 * first copies the OE_D and OE_X app settings into clsDonnee, so those keys must exist in
 * configuration before the database is touched.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Security.Cryptography;
using System.Xml.Serialization;
using TontineMobile.BOJ;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        /// Adds a photo and signature for a saver after checking eight required parameters and the
        /// caller's login; PHOTO and SIGNATURE themselves are optional and are stored as null when
        /// empty. Returns a single clsMiccomptewebUserLogin: "00"/"TRUE" on success, "99"/"FALSE"
        /// when the BLL reports failure, or a looked-up or exception message otherwise.
        /// </summary>
        public clsMiccomptewebUserLogin pvgAjouterPhotoEpargnant(
            string AG_CODEAGENCE
            , string EJ_IDEPARGNANTJOURNALIER
            , string PHOTO
            , string SIGNATURE
            , string OP_CODEOPERATEUR
            , string SL_LOGIN
            , string SL_MOTPASSE
            , string TYPEOPERATEUR
            , string LG_CODELANGUE
            , string OS_MACADRESSE
        )
        {
            // objRetour records the BLL outcome; its OR_BOOLEEN drives both the reply built below
            // and the argument passed to pvgTerminerTransaction in finally.
            clsObjetRetour objRetour = new clsObjetRetour();
            List<clsMiccomptewebResultat> listeMessage = new List<clsMiccomptewebResultat>();
            clsObjetEnvoi objEnvoi = new clsObjetEnvoi();
            // Each branch adds exactly one item to this list and then returns element 0, so the
            // list only carries a single reply object.
            List<clsMiccomptewebUserLogin> objMiccomptewebResultatUserLogin = new List<clsMiccomptewebUserLogin>();

            // TYPEOPERATION is never changed in this method, so every insert is sent with
            // operation type 0.
            int TYPEOPERATION = 0;
            byte[] PHOTO1 = null;
            byte[] SIGNATURE1 = null;

            // The checks run in this fixed order and the first empty value decides the reply; for
            // example, with AG_CODEAGENCE set but both EJ_IDEPARGNANTJOURNALIER and SL_LOGIN
            // empty, the caller gets the saver-code message, not the login one.
            if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // Looks up message "MSB0255" in the caller's language and reads only element 0, so
                // the lookup must return at least one item or the indexer throws outside any try
                // block.
                listeMessage = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                objUserLogin.SL_CODEMESSAGE = listeMessage[0].SL_CODEMESSAGE;
                objUserLogin.SL_RESULTAT = listeMessage[0].SL_RESULTAT;
                // For agency, saver and operator the code and result come from the lookup, but the
                // text is replaced by a fixed French message naming the missing field.
                objUserLogin.SL_MESSAGE = "L'agence doit être renseigné !!!";
                objMiccomptewebResultatUserLogin.Add(objUserLogin);

                return objMiccomptewebResultatUserLogin[0];
            }
            else if (string.IsNullOrEmpty(EJ_IDEPARGNANTJOURNALIER))
            {
                clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                listeMessage = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                objUserLogin.SL_CODEMESSAGE = listeMessage[0].SL_CODEMESSAGE;
                objUserLogin.SL_RESULTAT = listeMessage[0].SL_RESULTAT;
                objUserLogin.SL_MESSAGE = "Le code de l'épargnant doit être renseigné !!!";
                objMiccomptewebResultatUserLogin.Add(objUserLogin);

                return objMiccomptewebResultatUserLogin[0];
            }
            else if (string.IsNullOrEmpty(OP_CODEOPERATEUR))
            {
                clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                listeMessage = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                objUserLogin.SL_CODEMESSAGE = listeMessage[0].SL_CODEMESSAGE;
                objUserLogin.SL_RESULTAT = listeMessage[0].SL_RESULTAT;
                objUserLogin.SL_MESSAGE = "L'opérateur doit être renseigné !!!";
                objMiccomptewebResultatUserLogin.Add(objUserLogin);

                return objMiccomptewebResultatUserLogin[0];
            }
            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // The lookup receives LG_CODELANGUE exactly as given here, null or empty, and this
                // branch keeps the looked-up text unchanged.
                listeMessage = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                objUserLogin.SL_CODEMESSAGE = listeMessage[0].SL_CODEMESSAGE;
                objUserLogin.SL_RESULTAT = listeMessage[0].SL_RESULTAT;
                objUserLogin.SL_MESSAGE = listeMessage[0].SL_MESSAGE;
                objMiccomptewebResultatUserLogin.Add(objUserLogin);

                return objMiccomptewebResultatUserLogin[0];
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // An empty MAC address is reported with code "MSB0241" instead of the "MSB0255"
                // used by the earlier checks.
                listeMessage = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                objUserLogin.SL_CODEMESSAGE = listeMessage[0].SL_CODEMESSAGE;
                objUserLogin.SL_RESULTAT = listeMessage[0].SL_RESULTAT;
                objUserLogin.SL_MESSAGE = listeMessage[0].SL_MESSAGE;
                objMiccomptewebResultatUserLogin.Add(objUserLogin);

                return objMiccomptewebResultatUserLogin[0];
            }
            else if (string.IsNullOrEmpty(SL_LOGIN))
            {
                clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // Login, password and operator type each have their own message code ("MSB0003",
                // "MSB0004", "MSB0236"), and the returned text is the looked-up one.
                listeMessage = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                objUserLogin.SL_CODEMESSAGE = listeMessage[0].SL_CODEMESSAGE;
                objUserLogin.SL_RESULTAT = listeMessage[0].SL_RESULTAT;
                objUserLogin.SL_MESSAGE = listeMessage[0].SL_MESSAGE;
                objMiccomptewebResultatUserLogin.Add(objUserLogin);

                return objMiccomptewebResultatUserLogin[0];
            }
            else if (string.IsNullOrEmpty(SL_MOTPASSE))
            {
                clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                listeMessage = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                objUserLogin.SL_CODEMESSAGE = listeMessage[0].SL_CODEMESSAGE;
                objUserLogin.SL_RESULTAT = listeMessage[0].SL_RESULTAT;
                objUserLogin.SL_MESSAGE = listeMessage[0].SL_MESSAGE;
                objMiccomptewebResultatUserLogin.Add(objUserLogin);

                return objMiccomptewebResultatUserLogin[0];
            }
            else if (string.IsNullOrEmpty(TYPEOPERATEUR))
            {
                clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                listeMessage = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0236", "01");
                objUserLogin.SL_CODEMESSAGE = listeMessage[0].SL_CODEMESSAGE;
                objUserLogin.SL_RESULTAT = listeMessage[0].SL_RESULTAT;
                objUserLogin.SL_MESSAGE = listeMessage[0].SL_MESSAGE;
                objMiccomptewebResultatUserLogin.Add(objUserLogin);

                return objMiccomptewebResultatUserLogin[0];
            }
            else
            {
                try
                {
                    // Empty or null PHOTO/SIGNATURE leave the byte arrays null; a non-empty string
                    // that is not valid Base64 makes Convert.FromBase64String throw
                    // FormatException, which the general handler below turns into a "FALSE" reply.
                    if (!string.IsNullOrEmpty(PHOTO)) { PHOTO1 = Convert.FromBase64String(PHOTO); }
                    if (!string.IsNullOrEmpty(SIGNATURE)) { SIGNATURE1 = Convert.FromBase64String(SIGNATURE); }

                    // Builds the record passed to the BLL from the validated parameters and the
                    // decoded bytes; SL_LOGIN, SL_MOTPASSE, TYPEOPERATEUR and OS_MACADRESSE are
                    // not copied into it.
                    clsTontineEpargnantJournalierphoto objTontineEpargnantJournalierphoto = new clsTontineEpargnantJournalierphoto();
                    objTontineEpargnantJournalierphoto.AG_CODEAGENCE = AG_CODEAGENCE;
                    objTontineEpargnantJournalierphoto.EJ_IDEPARGNANTJOURNALIER = EJ_IDEPARGNANTJOURNALIER;
                    objTontineEpargnantJournalierphoto.EJ_PHOTO = PHOTO1;
                    objTontineEpargnantJournalierphoto.EJ_SIGNATURE = SIGNATURE1;
                    objTontineEpargnantJournalierphoto.OP_CODEOPERATEUR = OP_CODEOPERATEUR;
                    objTontineEpargnantJournalierphoto.TYPEOPERATION = TYPEOPERATION;
                    // The OE_D and OE_X settings are loaded into objEnvoi and copied to the shared
                    // clsDonnee before the transaction starts, because the BLL call receives both
                    // objects.
                    objEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    objEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = objEnvoi.OE_X;

                    // The transaction is opened before login validation, so the credential check
                    // and the insert run under the same
                    // pvgDemarrerTransaction/pvgTerminerTransaction pair.
                    clsDonnee.pvgDemarrerTransaction();
                    listeMessage = clsTontinewebWSBLL.pvgValidationduLogin(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTPASSE);
                    // Exact comparison with the string "FALSE"; any other SL_RESULTAT value,
                    // including "false" in another case, lets the insert go ahead.
                    if (listeMessage[0].SL_RESULTAT == "FALSE")
                    {
                        clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                        objUserLogin.SL_CODEMESSAGE = listeMessage[0].SL_CODEMESSAGE;
                        objUserLogin.SL_RESULTAT = listeMessage[0].SL_RESULTAT;
                        objUserLogin.SL_MESSAGE = listeMessage[0].SL_MESSAGE;
                        // This return happens inside try, so finally still runs and ends the
                        // transaction using whatever OR_BOOLEEN held before SetValue was called.
                        return objUserLogin;
                    }
                    // The BLL result is recorded through SetValue and then read back as OR_BOOLEEN
                    // to pick the success or failure reply.
                    objRetour.SetValue(true, clsTontinewebWSBLL.pvgAjouterPhotoEpargnant(clsDonnee, objTontineEpargnantJournalierphoto, objEnvoi));

                    if (objRetour.OR_BOOLEEN)
                    {
                        clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                        objUserLogin.SL_CODEMESSAGE = "00";
                        objUserLogin.SL_RESULTAT = "TRUE";
                        objUserLogin.SL_MESSAGE = "Opération réalisée avec succès !!!";
                        objMiccomptewebResultatUserLogin.Add(objUserLogin);
                    }
                    else
                    {
                        clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                        // A BLL result read as false produces the generic failure reply
                        // "99"/"FALSE" rather than an exception message.
                        objUserLogin.SL_CODEMESSAGE = "99";
                        objUserLogin.SL_RESULTAT = "FALSE";
                        objUserLogin.SL_MESSAGE = "Echec de l'opération !!!";
                        objMiccomptewebResultatUserLogin.Add(objUserLogin);
                    }
                }
                catch (System.Data.SqlClient.SqlException lEx)
                {
                    clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                    objUserLogin.SL_RESULTAT = "FALSE";
                    objUserLogin.SL_MESSAGE = lEx.Message;
                    objMiccomptewebResultatUserLogin.Add(objUserLogin);
                }
                catch (Exception lEx)
                {
                    clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                    objUserLogin.SL_RESULTAT = "FALSE";
                    objUserLogin.SL_MESSAGE = lEx.Message;
                    objMiccomptewebResultatUserLogin.Add(objUserLogin);
                }
                finally
                {
                    // Always ends the transaction, passing the negation of the recorded outcome,
                    // whether the try block returned early, finished or threw.
                    clsDonnee.pvgTerminerTransaction(!objRetour.OR_BOOLEEN);
                }
                // Exactly one item was added in the try or in one of the catch blocks, so element
                // 0 is always present here.
                return objMiccomptewebResultatUserLogin[0];
            }

        }

        /// <summary>
        /// Lists saver photo records returned by the BLL as DTOs holding agency, saver id and
        /// operator, each marked "00"/"TRUE". An empty first table gives an empty list, and any
        /// exception gives a list with a single "99"/"FALSE" DTO carrying the exception text.
        /// </summary>
        public List<clsTontineEpargnantJournalierphotoDTO> pvgPHOTOClientTontine(
            List<clsTontineEpargnantJournalierphoto> Objet
            )
        {
            List<clsTontineEpargnantJournalierphotoDTO> objRetour = new List<clsTontineEpargnantJournalierphotoDTO>();
            clsObjetEnvoi objEnvoi = new clsObjetEnvoi();

            // Configuration is copied into clsDonnee before pvgConnectionBase so that the
            // connection uses these values.
            objEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            objEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = objEnvoi.OE_D;
            clsDonnee.vogUtilisateur = objEnvoi.OE_X;

            System.Data.DataSet objDataset;
            // OE_PARAM is an empty array, so the BLL query runs with no filter values.
            objEnvoi.OE_PARAM = new string[] { };
            objDataset = new System.Data.DataSet();

            try
            {
                clsDonnee.pvgConnectionBase();
                clsTontinewebWSBLL objTontinewebWSBLL = new clsTontinewebWSBLL();
                objEnvoi.OE_PARAM = new string[] { };
                // Only Tables[0] of the returned DataSet is read; a DataSet without tables would
                // throw on the index and fall into the catch blocks.
                objDataset = objTontinewebWSBLL.pvgPHOTOClientTontine(clsDonnee, objEnvoi);
                objRetour = new List<clsTontineEpargnantJournalierphotoDTO>();

                foreach (System.Data.DataRow objLigne in objDataset.Tables[0].Rows)
                {
                    // creer une nouvelle instance des methodes du web service si vous avez plusieurs WS à desservir
                    objTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsTontineEpargnantJournalierphotoDTO objTontineEpargnantJournalierphotoDTO = new clsTontineEpargnantJournalierphotoDTO();

                    // Indexing a DataRow by column name throws if the column is missing; a DBNull
                    // value becomes an empty string through ToString.
                    objTontineEpargnantJournalierphotoDTO.AG_CODEAGENCE = objLigne["AG_CODEAGENCE"].ToString();
                    objTontineEpargnantJournalierphotoDTO.EJ_IDEPARGNANTJOURNALIER = objLigne["EJ_IDEPARGNANTJOURNALIER"].ToString();
                    objTontineEpargnantJournalierphotoDTO.OP_CODEOPERATEUR = objLigne["OP_CODEOPERATEUR"].ToString();
                    // Each row gets the same success status fields, because a row only exists once
                    // the query has succeeded.
                    objTontineEpargnantJournalierphotoDTO.SL_CODEMESSAGE = "00";
                    objTontineEpargnantJournalierphotoDTO.SL_RESULTAT = "TRUE";
                    objTontineEpargnantJournalierphotoDTO.SL_MESSAGE = "Opération réalisée avec succès !!!";
                    objRetour.Add(objTontineEpargnantJournalierphotoDTO);
                }
            }
            catch (System.Data.SqlClient.SqlException lEx)
            {
                clsTontineEpargnantJournalierphotoDTO objTontineEpargnantJournalierphotoDTO = new clsTontineEpargnantJournalierphotoDTO();
                objTontineEpargnantJournalierphotoDTO.SL_CODEMESSAGE = "99";
                objTontineEpargnantJournalierphotoDTO.SL_MESSAGE = lEx.Message;
                objTontineEpargnantJournalierphotoDTO.SL_RESULTAT = "FALSE";
                // The list is recreated here so that DTOs mapped before the exception are dropped
                // and the caller sees only the error entry.
                objRetour = new List<clsTontineEpargnantJournalierphotoDTO>();
                objRetour.Add(objTontineEpargnantJournalierphotoDTO);
            }
            catch (Exception lEx)
            {
                clsTontineEpargnantJournalierphotoDTO objTontineEpargnantJournalierphotoDTO = new clsTontineEpargnantJournalierphotoDTO();
                objTontineEpargnantJournalierphotoDTO.SL_CODEMESSAGE = "99";
                objTontineEpargnantJournalierphotoDTO.SL_MESSAGE = lEx.Message;
                objTontineEpargnantJournalierphotoDTO.SL_RESULTAT = "FALSE";
                objRetour = new List<clsTontineEpargnantJournalierphotoDTO>();
                objRetour.Add(objTontineEpargnantJournalierphotoDTO);
            }
            finally
            {
                // The connection is closed on every path once the try block is entered.
                clsDonnee.pvgDeConnectionBase();
            }

            return objRetour;
        }

        /// <summary>
        /// Returns the photo and signature of one saver as Base64 strings in a single-item list.
        /// Every element of Objet is checked first, but only Objet[0] is used for the lookup; the
        /// reply is "00"/"TRUE" when at least one image exists and "99"/"FALSE" otherwise.
        /// </summary>
        public List<clsTontineEpargnantJournalierphotoDTO> pvgPHOTOClientTontineUnitaire(
            List<clsTontineEpargnantJournalierphoto> Objet
            )
        {
            List<clsTontineEpargnantJournalierphotoDTO> objRetour = new List<clsTontineEpargnantJournalierphotoDTO>();
            clsObjetEnvoi objEnvoi = new clsObjetEnvoi();

            clsTontineEpargnantJournalierphotoDTO objTontineEpargnantJournalierphotoDTO = new clsTontineEpargnantJournalierphotoDTO();
            objEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            objEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = objEnvoi.OE_D;
            clsDonnee.vogUtilisateur = objEnvoi.OE_X;

            // Validation finishes before pvgConnectionBase, so these early returns never open or
            // close a connection.
            for (int i = 0; i < Objet.Count; i++)
            {
                if (string.IsNullOrEmpty(Objet[i].AG_CODEAGENCE))
                {
                    objTontineEpargnantJournalierphotoDTO = new clsTontineEpargnantJournalierphotoDTO();
                    // Missing input is reported with SL_CODEMESSAGE "00" together with SL_RESULTAT
                    // "FALSE", so callers must check SL_RESULTAT rather than the code.
                    objTontineEpargnantJournalierphotoDTO.SL_CODEMESSAGE = "00";
                    objTontineEpargnantJournalierphotoDTO.SL_RESULTAT = "FALSE";
                    objTontineEpargnantJournalierphotoDTO.SL_MESSAGE = "Saisie obligatoire  !!! : AG_CODEAGENCE";
                    objRetour.Add(objTontineEpargnantJournalierphotoDTO);
                    // The first element with an empty field stops the loop; with three items where
                    // the second has no agency, the reply names AG_CODEAGENCE and the third item
                    // is never checked.
                    return objRetour;
                }

                if (string.IsNullOrEmpty(Objet[i].EJ_IDEPARGNANTJOURNALIER))
                {
                    objTontineEpargnantJournalierphotoDTO = new clsTontineEpargnantJournalierphotoDTO();
                    objTontineEpargnantJournalierphotoDTO.SL_CODEMESSAGE = "00";
                    objTontineEpargnantJournalierphotoDTO.SL_RESULTAT = "FALSE";
                    objTontineEpargnantJournalierphotoDTO.SL_MESSAGE = "Saisie obligatoire  !!! : EJ_IDEPARGNANTJOURNALIER";
                    objRetour.Add(objTontineEpargnantJournalierphotoDTO);
                    return objRetour;
                }
            }

            // An empty Objet list passes the loop unchecked, and the Objet[0] access below then
            // throws ArgumentOutOfRangeException, which the general handler reports as
            // "99"/"FALSE".
            try
            {
                clsDonnee.pvgConnectionBase();
                clsTontinewebWSBLL objTontinewebWSBLL = new clsTontinewebWSBLL();
                objRetour = new List<clsTontineEpargnantJournalierphotoDTO>();

                // creer une nouvelle instance des methodes du web service si vous avez plusieurs WS à desservir
                objTontinewebWSBLL = new clsTontinewebWSBLL();

                clsTontineEpargnantJournalierphoto objTontineEpargnantJournalierphoto = new clsTontineEpargnantJournalierphoto();
                // Parameter order is agency first, then saver id; pvgTableLabelPHOTOClientTontine
                // receives them only through OE_PARAM.
                objEnvoi.OE_PARAM = new string[] { Objet[0].AG_CODEAGENCE, Objet[0].EJ_IDEPARGNANTJOURNALIER };
                objTontineEpargnantJournalierphoto = objTontinewebWSBLL.pvgTableLabelPHOTOClientTontine(clsDonnee, objEnvoi);

                // Both strings start empty so that a missing image is sent back as "" rather than
                // null.
                string BYTEPHOTO = "";
                string BYTESIGNATURE = "";

                objTontineEpargnantJournalierphotoDTO = new clsTontineEpargnantJournalierphotoDTO();
                if (objTontineEpargnantJournalierphoto != null)
                {
                    // Each byte array that is present is encoded to Base64 separately, so a saver
                    // may come back with a photo but an empty signature, or the reverse.
                    if (objTontineEpargnantJournalierphoto.EJ_PHOTO != null) BYTEPHOTO = Convert.ToBase64String(objTontineEpargnantJournalierphoto.EJ_PHOTO);
                    if (objTontineEpargnantJournalierphoto.EJ_SIGNATURE != null) BYTESIGNATURE = Convert.ToBase64String(objTontineEpargnantJournalierphoto.EJ_SIGNATURE);
                }
                objTontineEpargnantJournalierphotoDTO.EJ_PHOTO = BYTEPHOTO;
                objTontineEpargnantJournalierphotoDTO.EJ_SIGNATURE = BYTESIGNATURE;

                // One image is enough for success; "Aucun enregistrement trouvé" is returned only
                // when both arrays are null.
                if (objTontineEpargnantJournalierphoto.EJ_PHOTO != null || objTontineEpargnantJournalierphoto.EJ_SIGNATURE != null)
                {
                    objTontineEpargnantJournalierphotoDTO.SL_CODEMESSAGE = "00";
                    objTontineEpargnantJournalierphotoDTO.SL_RESULTAT = "TRUE";
                    objTontineEpargnantJournalierphotoDTO.SL_MESSAGE = "Opération réalisée avec succès !!!";
                }
                else
                {
                    objTontineEpargnantJournalierphotoDTO.SL_CODEMESSAGE = "99";
                    objTontineEpargnantJournalierphotoDTO.SL_RESULTAT = "FALSE";
                    objTontineEpargnantJournalierphotoDTO.SL_MESSAGE = "Aucun enregistrement trouvé !!!";
                }
                objRetour.Add(objTontineEpargnantJournalierphotoDTO);
            }
            catch (System.Data.SqlClient.SqlException lEx)
            {
                objTontineEpargnantJournalierphotoDTO = new clsTontineEpargnantJournalierphotoDTO();
                objTontineEpargnantJournalierphotoDTO.SL_CODEMESSAGE = "99";
                objTontineEpargnantJournalierphotoDTO.SL_MESSAGE = lEx.Message;
                objTontineEpargnantJournalierphotoDTO.SL_RESULTAT = "FALSE";
                // As in the list method, any partial result is dropped and a single error DTO is
                // returned.
                objRetour = new List<clsTontineEpargnantJournalierphotoDTO>();
                objRetour.Add(objTontineEpargnantJournalierphotoDTO);
            }
            catch (Exception lEx)
            {
                objTontineEpargnantJournalierphotoDTO = new clsTontineEpargnantJournalierphotoDTO();
                objTontineEpargnantJournalierphotoDTO.SL_CODEMESSAGE = "99";
                objTontineEpargnantJournalierphotoDTO.SL_MESSAGE = lEx.Message;
                objTontineEpargnantJournalierphotoDTO.SL_RESULTAT = "FALSE";
                objRetour = new List<clsTontineEpargnantJournalierphotoDTO>();
                objRetour.Add(objTontineEpargnantJournalierphotoDTO);
            }
            finally
            {
                // Disconnects on every path that reached the try block, including the error paths.
                clsDonnee.pvgDeConnectionBase();
            }

            return objRetour;
        }

        /// <summary>
        /// Same insert as pvgAjouterPhotoEpargnant, with the same validation order, messages and
        /// reply codes, but it takes no login, password or MAC address and goes straight to the BLL
        /// insert without checking credentials.
        /// </summary>
        public clsMiccomptewebUserLogin pvgAjouterPhotoEpargnantMaintenance(
            string AG_CODEAGENCE
            , string EJ_IDEPARGNANTJOURNALIER
            , string PHOTO
            , string SIGNATURE
            , string OP_CODEOPERATEUR
            , string TYPEOPERATEUR
            , string LG_CODELANGUE
        )
        {
            clsObjetRetour objRetour = new clsObjetRetour();
            List<clsMiccomptewebResultat> listeMessage = new List<clsMiccomptewebResultat>();
            clsObjetEnvoi objEnvoi = new clsObjetEnvoi();
            List<clsMiccomptewebUserLogin> objMiccomptewebResultatUserLogin = new List<clsMiccomptewebUserLogin>();

            int TYPEOPERATION = 0;
            byte[] PHOTO1 = null;
            byte[] SIGNATURE1 = null;

            // Only five fields are required here; the first empty one decides the message, using
            // the same codes as the mobile variant.
            if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                listeMessage = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                objUserLogin.SL_CODEMESSAGE = listeMessage[0].SL_CODEMESSAGE;
                objUserLogin.SL_RESULTAT = listeMessage[0].SL_RESULTAT;
                objUserLogin.SL_MESSAGE = "L'agence doit être renseigné !!!";
                objMiccomptewebResultatUserLogin.Add(objUserLogin);

                return objMiccomptewebResultatUserLogin[0];
            }
            else if (string.IsNullOrEmpty(EJ_IDEPARGNANTJOURNALIER))
            {
                clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                listeMessage = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                objUserLogin.SL_CODEMESSAGE = listeMessage[0].SL_CODEMESSAGE;
                objUserLogin.SL_RESULTAT = listeMessage[0].SL_RESULTAT;
                objUserLogin.SL_MESSAGE = "Le code de l'épargnant doit être renseigné !!!";
                objMiccomptewebResultatUserLogin.Add(objUserLogin);

                return objMiccomptewebResultatUserLogin[0];
            }
            else if (string.IsNullOrEmpty(OP_CODEOPERATEUR))
            {
                clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                listeMessage = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                objUserLogin.SL_CODEMESSAGE = listeMessage[0].SL_CODEMESSAGE;
                objUserLogin.SL_RESULTAT = listeMessage[0].SL_RESULTAT;
                objUserLogin.SL_MESSAGE = "L'opérateur doit être renseigné !!!";
                objMiccomptewebResultatUserLogin.Add(objUserLogin);

                return objMiccomptewebResultatUserLogin[0];
            }
            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                listeMessage = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                objUserLogin.SL_CODEMESSAGE = listeMessage[0].SL_CODEMESSAGE;
                objUserLogin.SL_RESULTAT = listeMessage[0].SL_RESULTAT;
                objUserLogin.SL_MESSAGE = listeMessage[0].SL_MESSAGE;
                objMiccomptewebResultatUserLogin.Add(objUserLogin);

                return objMiccomptewebResultatUserLogin[0];
            }
            else if (string.IsNullOrEmpty(TYPEOPERATEUR))
            {
                clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                listeMessage = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0236", "01");
                objUserLogin.SL_CODEMESSAGE = listeMessage[0].SL_CODEMESSAGE;
                objUserLogin.SL_RESULTAT = listeMessage[0].SL_RESULTAT;
                objUserLogin.SL_MESSAGE = listeMessage[0].SL_MESSAGE;
                objMiccomptewebResultatUserLogin.Add(objUserLogin);

                return objMiccomptewebResultatUserLogin[0];
            }
            else
            {
                try
                {
                    // Decoding happens before the transaction starts; an invalid Base64 string
                    // throws before pvgDemarrerTransaction, and finally still calls
                    // pvgTerminerTransaction.
                    if (!string.IsNullOrEmpty(PHOTO)) { PHOTO1 = Convert.FromBase64String(PHOTO); }
                    if (!string.IsNullOrEmpty(SIGNATURE)) { SIGNATURE1 = Convert.FromBase64String(SIGNATURE); }

                    clsTontineEpargnantJournalierphoto objTontineEpargnantJournalierphoto = new clsTontineEpargnantJournalierphoto();
                    objTontineEpargnantJournalierphoto.AG_CODEAGENCE = AG_CODEAGENCE;
                    objTontineEpargnantJournalierphoto.EJ_IDEPARGNANTJOURNALIER = EJ_IDEPARGNANTJOURNALIER;
                    objTontineEpargnantJournalierphoto.EJ_PHOTO = PHOTO1;
                    objTontineEpargnantJournalierphoto.EJ_SIGNATURE = SIGNATURE1;
                    objTontineEpargnantJournalierphoto.OP_CODEOPERATEUR = OP_CODEOPERATEUR;
                    objTontineEpargnantJournalierphoto.TYPEOPERATION = TYPEOPERATION;
                    objEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    objEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = objEnvoi.OE_X;

                    // With no login step, the transaction covers only the single
                    // pvgAjouterPhotoEpargnant call.
                    clsDonnee.pvgDemarrerTransaction();
                    // The record is built with TYPEOPERATION 0, exactly as in the mobile add.
                    objRetour.SetValue(true, clsTontinewebWSBLL.pvgAjouterPhotoEpargnant(clsDonnee, objTontineEpargnantJournalierphoto, objEnvoi));

                    if (objRetour.OR_BOOLEEN)
                    {
                        clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                        objUserLogin.SL_CODEMESSAGE = "00";
                        objUserLogin.SL_RESULTAT = "TRUE";
                        objUserLogin.SL_MESSAGE = "Opération réalisée avec succès !!!";
                        objMiccomptewebResultatUserLogin.Add(objUserLogin);
                    }
                    else
                    {
                        clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                        objUserLogin.SL_CODEMESSAGE = "99";
                        objUserLogin.SL_RESULTAT = "FALSE";
                        objUserLogin.SL_MESSAGE = "Echec de l'opération !!!";
                        objMiccomptewebResultatUserLogin.Add(objUserLogin);
                    }
                }
                catch (System.Data.SqlClient.SqlException lEx)
                {
                    clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                    objUserLogin.SL_RESULTAT = "FALSE";
                    objUserLogin.SL_MESSAGE = lEx.Message;
                    objMiccomptewebResultatUserLogin.Add(objUserLogin);
                }
                catch (Exception lEx)
                {
                    clsMiccomptewebUserLogin objUserLogin = new clsMiccomptewebUserLogin();
                    objUserLogin.SL_RESULTAT = "FALSE";
                    objUserLogin.SL_MESSAGE = lEx.Message;
                    objMiccomptewebResultatUserLogin.Add(objUserLogin);
                }
                finally
                {
                    // Ends the transaction with the negation of the recorded outcome on every path
                    // through the try block.
                    clsDonnee.pvgTerminerTransaction(!objRetour.OR_BOOLEEN);
                }
                // One reply item is always present at this point, from either the outcome branch
                // or a catch block.
                return objMiccomptewebResultatUserLogin[0];
            }

        }
    }
}
