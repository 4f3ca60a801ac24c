-- ------------------------------------------------------------------------------
-- Base TontineMobile (SQLite) : schema et donnees de reference
-- Applique par clsDonnee quand le fichier de la base n'existe pas encore
-- ------------------------------------------------------------------------------

-- Messages du systeme (FR, EN)
CREATE TABLE MOBILEMESSAGE (
    MS_CODEMESSAGE TEXT NOT NULL,
    LG_CODELANGUE TEXT NOT NULL,
    MS_LIBELLE TEXT NOT NULL,
    PRIMARY KEY (MS_CODEMESSAGE, LG_CODELANGUE)
);

-- Parametres
CREATE TABLE PARAMETRE (
    PP_CODEPARAMETRE TEXT PRIMARY KEY,
    PP_LIBELLE TEXT,
    PP_VALEUR TEXT
);

-- Licences des terminaux (adresse MAC); aucune ligne n'est creee par le service
CREATE TABLE LICENCE (
    LI_MACADRESSE TEXT PRIMARY KEY,
    LI_DATEDEBUT TEXT NOT NULL,
    LI_DATEFIN TEXT NOT NULL
);

CREATE TABLE AGENCE (
    AG_CODEAGENCE TEXT PRIMARY KEY,
    AG_RAISONSOCIAL TEXT,
    AG_TELEPHONE TEXT,
    AG_EMAIL TEXT,
    AG_EMAILMOTDEPASSE TEXT,
    AG_ENVOISMS TEXT NOT NULL DEFAULT 'O',
    AG_CINETAPIKEY TEXT,
    AG_CINETAPIPWD TEXT,
    AG_CINETURLNOTIFICATIONTONTINE TEXT
);

-- Operateurs (agents) de l'agence (OP_CAISSIER : O caissier; OP_JOURNEEOUVERTE : O journee de l'operateur ouverte)
CREATE TABLE OPERATEUR (
    OP_CODEOPERATEUR TEXT PRIMARY KEY,
    AG_CODEAGENCE TEXT NOT NULL,
    PV_CODEPOINTVENTE TEXT,
    OP_NOMPRENOM TEXT,
    OP_TELEPHONE TEXT,
    OP_CAISSIER TEXT NOT NULL DEFAULT 'N',
    OP_JOURNEEOUVERTE TEXT NOT NULL DEFAULT 'N'
);

-- Telephones des operateurs enregistres pour une agence
CREATE TABLE TELEPHONEOPERATEUR (
    AG_CODEAGENCE TEXT NOT NULL,
    OS_MACADRESSE TEXT NOT NULL,
    OS_CODEVALIDATION TEXT NOT NULL,
    OS_TELEPHONE TEXT NOT NULL,
    OP_CODEOPERATEUR TEXT,
    OS_DATECREATION TEXT NOT NULL,
    PRIMARY KEY (AG_CODEAGENCE, OS_MACADRESSE)
);

-- Journees de travail (JT_STATUT : O ouverte, F fermee)
CREATE TABLE JOURNEETRAVAIL (
    AG_CODEAGENCE TEXT NOT NULL,
    JT_DATEJOURNEETRAVAIL TEXT NOT NULL,
    JT_STATUT TEXT NOT NULL DEFAULT 'O',
    PRIMARY KEY (AG_CODEAGENCE, JT_DATEJOURNEETRAVAIL)
);

-- Clients (CL_TYPECLIENT : 01 employe, 02 client)
CREATE TABLE MICCLIENT (
    CL_IDCLIENT TEXT PRIMARY KEY,
    AG_CODEAGENCE TEXT NOT NULL,
    CL_CODECLIENT TEXT NOT NULL,
    CL_NOMCLIENT TEXT,
    CL_PRENOMSCLIENT TEXT,
    CL_TELEPHONE TEXT,
    CL_EMAIL TEXT,
    OP_CODEOPERATEUR TEXT,
    CL_TYPECLIENT TEXT NOT NULL DEFAULT '02',
    UNIQUE (AG_CODEAGENCE, CL_CODECLIENT)
);

-- Comptes web de l'application mobile et leur session (CW_CONNECTE : O connecte, N deconnecte)
CREATE TABLE MICCOMPTEWEB (
    CW_IDCOMPTEWEB INTEGER PRIMARY KEY AUTOINCREMENT,
    CW_TYPEOPERATEUR TEXT NOT NULL,
    SL_LOGIN TEXT NOT NULL,
    SL_MOTPASSE TEXT NOT NULL,
    AG_CODEAGENCE TEXT,
    OP_CODEOPERATEUR TEXT,
    CL_IDCLIENT TEXT,
    CW_NOMPRENOM TEXT,
    CL_TELEPHONE TEXT,
    CL_EMAIL TEXT,
    SL_CLESESSION TEXT,
    CW_CONNECTE TEXT NOT NULL DEFAULT 'N',
    CW_NOMBRECONNECTION INTEGER NOT NULL DEFAULT 0,
    CW_DATECONNEXION TEXT,
    UNIQUE (SL_LOGIN, CW_TYPEOPERATEUR)
);

-- Demandes de reinitialisation du mot de passe (RP_STATUT : N nouvelle, U utilisee)
CREATE TABLE REINITIALISATIONMOTPASSE (
    RP_IDREINITIALISATION INTEGER PRIMARY KEY AUTOINCREMENT,
    CW_IDCOMPTEWEB INTEGER NOT NULL REFERENCES MICCOMPTEWEB (CW_IDCOMPTEWEB),
    RP_CODEVALIDATION TEXT NOT NULL,
    RP_DATE TEXT NOT NULL,
    RP_HEURE TEXT NOT NULL,
    RP_STATUT TEXT NOT NULL DEFAULT 'N'
);

-- Comptes des clients
CREATE TABLE MICCOMPTE (
    CO_CODECOMPTE TEXT PRIMARY KEY,
    AG_CODEAGENCE TEXT NOT NULL,
    CL_IDCLIENT TEXT NOT NULL REFERENCES MICCLIENT (CL_IDCLIENT)
);

-- Jetons a usage unique des operations d'un epargnant (TK_STATUT : N nouveau, U utilise, A annule)
CREATE TABLE TOKEN (
    TK_IDTOKEN INTEGER PRIMARY KEY AUTOINCREMENT,
    AG_CODEAGENCE TEXT NOT NULL,
    EJ_IDEPARGNANTJOURNALIER TEXT NOT NULL,
    TK_CODETYPEOPERATION TEXT NOT NULL,
    TK_TOKEN TEXT NOT NULL,
    TK_DATECREATION TEXT NOT NULL,
    TK_STATUT TEXT NOT NULL DEFAULT 'N'
);

-- Types d'operation de caisse signales par SMS (TE_SENS : sens du compte du client ou de l'operateur; TE_ENVOISMS : 1 le client recoit un SMS)
CREATE TABLE SMSTYPEOPERATION (
    TE_CODESMSTYPEOPERATION TEXT PRIMARY KEY,
    TE_LIBELLE TEXT NOT NULL,
    TE_SENS TEXT NOT NULL,
    TE_ENVOISMS TEXT NOT NULL
);

-- Operations et leurs mouvements comptables : une piece (MC_NUMPIECE) par operation, une ligne par mouvement (MC_SENS : D debit, C credit)
CREATE TABLE MOUVEMENTCOMPTABLE (
    MC_IDMOUVEMENT INTEGER PRIMARY KEY AUTOINCREMENT,
    AG_CODEAGENCE TEXT NOT NULL,
    MC_NUMPIECE TEXT NOT NULL,
    MC_NUMSEQUENCE INTEGER NOT NULL,
    MC_DATEPIECE TEXT NOT NULL,
    PV_CODEPOINTVENTE TEXT,
    CO_CODECOMPTE TEXT,
    CL_IDCLIENT TEXT,
    MB_IDTIERS TEXT,
    PL_CODENUMCOMPTE TEXT,
    CT_IDCARTE TEXT,
    OP_CODEOPERATEUR TEXT,
    TO_CODETYPEOPERATION TEXT,
    MC_LIBELLE TEXT,
    MC_REFERENCEPIECE TEXT,
    MC_NOMTIERS TEXT,
    PI_CODEPIECE TEXT,
    MC_NUMPIECETIERS TEXT,
    MC_SENS TEXT NOT NULL,
    MC_MONTANT REAL NOT NULL,
    MC_DATESAISIE TEXT NOT NULL,
    UNIQUE (AG_CODEAGENCE, MC_NUMPIECE, MC_NUMSEQUENCE)
);

-- Modeles de SMS et d'e-mail ({0}, {1} : libelles)
CREATE TABLE SMSMODELE (
    SM_CODEMODELE TEXT NOT NULL,
    LG_CODELANGUE TEXT NOT NULL,
    SM_OBJET TEXT,
    SM_LIBELLE TEXT NOT NULL,
    PRIMARY KEY (SM_CODEMODELE, LG_CODELANGUE)
);

-- Boite d'envoi des SMS (SM_STATUT : 0 a envoyer)
CREATE TABLE SMSOUT (
    SM_IDSMS INTEGER PRIMARY KEY AUTOINCREMENT,
    AG_CODEAGENCE TEXT,
    SM_TELEPHONE TEXT NOT NULL,
    SM_MESSAGE TEXT NOT NULL,
    SM_DATEPIECE TEXT,
    SM_STATUT TEXT NOT NULL DEFAULT '0',
    SM_LIBELLE1 TEXT,
    SM_LIBELLE2 TEXT,
    SM_DATESAISIE TEXT,
    OP_CODEOPERATEUR TEXT,
    CL_IDCLIENT TEXT,
    TE_CODESMSTYPEOPERATION TEXT,
    SM_ORIGINEMOBILE TEXT
);

-- Listes
CREATE TABLE PIECEIDENTITE (PI_CODEPIECE TEXT PRIMARY KEY, PI_LIBELLE TEXT NOT NULL);
CREATE TABLE TONTINEMISE (MI_CODEMISE TEXT PRIMARY KEY, MI_VALEUR INTEGER NOT NULL, MI_LIBELLE TEXT NOT NULL);
CREATE TABLE ACTIVITE (AC_CODEACTIVITE TEXT PRIMARY KEY, AC_LIBELLE TEXT NOT NULL);
CREATE TABLE PAYS (PY_CODEPAYS TEXT PRIMARY KEY, PY_LIBELLE TEXT NOT NULL, PY_CODEPOSTALE TEXT);
CREATE TABLE VILLE (VL_CODEVILLE TEXT PRIMARY KEY, PY_CODEPAYS TEXT REFERENCES PAYS (PY_CODEPAYS), VL_LIBELLE TEXT NOT NULL);
CREATE TABLE COMMUNE (CO_CODECOMMUNE TEXT PRIMARY KEY, VL_CODEVILLE TEXT NOT NULL REFERENCES VILLE (VL_CODEVILLE), CO_LIBELLE TEXT NOT NULL);
CREATE TABLE SITUATIONMATRIMONIALE (SM_CODESITUATIONMATRIMONIALE TEXT PRIMARY KEY, SM_LIBELLE TEXT NOT NULL);
-- TC_MONTANTFRAIS : frais de la carte (ou du carnet), dont son impression
CREATE TABLE TONTINECARTETYPECARNET (TC_CODECARTETYPECARNET TEXT PRIMARY KEY, TC_LIBELLE TEXT NOT NULL, TC_MONTANTFRAIS REAL NOT NULL DEFAULT 0);
CREATE TABLE PROFESSION (PF_CODEPROFESSION TEXT PRIMARY KEY, PF_LIBELLE TEXT NOT NULL);
CREATE TABLE PERIODICITE (PE_CODEPERIODICITE TEXT PRIMARY KEY, PE_LIBELLE TEXT NOT NULL);
CREATE TABLE FORMEJURIDIQUE (FJ_CODEFORMEJURIDIQUE TEXT PRIMARY KEY, FJ_LIBELLE TEXT NOT NULL);
CREATE TABLE SEXE (SX_CODESEXE TEXT PRIMARY KEY, SX_LIBELLE TEXT NOT NULL);

-- Points de vente, guichets (OP_CODEOPERATEUR : operateur affecte, vide : guichet ouvert a tous) et commerciaux des agences
-- OP_CODEOPERATEUR du point de vente : son operateur gestionnaire
CREATE TABLE POINTVENTE (PV_CODEPOINTVENTE TEXT PRIMARY KEY, AG_CODEAGENCE TEXT NOT NULL, PV_RAISONSOCIAL TEXT NOT NULL, OP_CODEOPERATEUR TEXT, PV_ADRESSEGEOGRAPHIQUE TEXT);
CREATE TABLE GUICHET (GU_CODEGUICHET TEXT PRIMARY KEY, AG_CODEAGENCE TEXT NOT NULL, GU_LIBELLE TEXT NOT NULL, OP_CODEOPERATEUR TEXT);
CREATE TABLE MICCOMMERCIAL (CM_IDCOMMERCIAL TEXT PRIMARY KEY, AG_CODEAGENCE TEXT NOT NULL, CM_NOMPRENOM TEXT NOT NULL, CM_TELEPHONE TEXT);

-- Epargnants journaliers (clients de la tontine) : EJ_CODEEPARGNANTJOURNALIER est leur code dans l'agence (EJ_STATUT : A actif, D desactive)
CREATE TABLE EPARGNANTJOURNALIER (
    EJ_IDEPARGNANTJOURNALIER TEXT PRIMARY KEY,
    AG_CODEAGENCE TEXT NOT NULL,
    EJ_CODEEPARGNANTJOURNALIER TEXT NOT NULL,
    PV_CODEPOINTVENTE TEXT,
    OP_CODEOPERATEUR TEXT,
    CM_IDCOMMERCIAL TEXT,
    CO_CODECOMPTE TEXT,
    CO_CODECOMMUNE TEXT,
    EJ_ADRESSEGEOGRAPHIQUE TEXT,
    PY_CODEPAYSNATIONALITE TEXT,
    SM_CODESITUATIONMATRIMONIALE TEXT,
    PF_CODEPROFESSION TEXT,
    PI_CODEPIECE TEXT,
    EJ_BOITEPOSTALE TEXT,
    EJ_NOMEPARGNANTJOURNALIER TEXT NOT NULL,
    EJ_PRENOMEPARGNANTJOURNALIER TEXT,
    EJ_DATENAISSANCE TEXT,
    EJ_LIEUNAISSANCE TEXT,
    EJ_TELEPHONE TEXT,
    EJ_FAX TEXT,
    EJ_EMAIL TEXT,
    EJ_SITEWEB TEXT,
    EJ_NUMPIECE TEXT,
    EJ_DATEEXPIRATIONPIECE TEXT,
    EJ_REGIMEMATRIMONIALE TEXT,
    EJ_NBENFANT INTEGER,
    MI_VALEUR REAL,
    EJ_LONGITUDELATIITUDE TEXT,
    EJ_DATECREATION TEXT,
    EJ_STATUT TEXT NOT NULL DEFAULT 'A',
    UNIQUE (AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER)
);

-- Photos et signatures des epargnants
CREATE TABLE EPARGNANTJOURNALIERPHOTO (
    AG_CODEAGENCE TEXT NOT NULL,
    EJ_IDEPARGNANTJOURNALIER TEXT NOT NULL,
    EJ_PHOTO BLOB,
    EJ_SIGNATURE BLOB,
    OP_CODEOPERATEUR TEXT,
    EJ_DATESAISIE TEXT NOT NULL,
    PRIMARY KEY (AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER)
);

-- Cartes (carnets) de tontine des epargnants (CT_STATUT : O en cours, F fermee)
CREATE TABLE TONTINECARTE (
    CT_IDCARTE TEXT PRIMARY KEY,
    AG_CODEAGENCE TEXT NOT NULL,
    CT_CODECARTE TEXT NOT NULL,
    EJ_IDEPARGNANTJOURNALIER TEXT NOT NULL,
    CM_IDCOMMERCIAL TEXT,
    OP_CODEOPERATEUR TEXT,
    MI_VALEUR REAL,
    TY_CODETYPECARTE TEXT,
    CT_IDCARTECARNET TEXT,
    CT_DUREE INTEGER,
    PE_CODEPERIODICITE TEXT REFERENCES PERIODICITE (PE_CODEPERIODICITE),
    TC_CODECARTETYPECARNET TEXT REFERENCES TONTINECARTETYPECARNET (TC_CODECARTETYPECARNET),
    CT_DATECREATION TEXT NOT NULL,
    CT_DATEIMPRESSION TEXT,
    CT_SOLDE REAL NOT NULL DEFAULT 0,
    CT_STATUT TEXT NOT NULL DEFAULT 'O',
    UNIQUE (AG_CODEAGENCE, CT_CODECARTE)
);

-- Virements vers une carte, depuis un compte (VR_TYPEVIREMENT TONTINE) ou un compte a vue du SIG (DAV)
-- VR_STATUT : 0 cree, 3 retire du compte, 4 ecrit au SIG, 5 verse sur la carte (clos)
CREATE TABLE VIREMENT (
    VR_NUMEROTRANSACTION TEXT PRIMARY KEY,
    AG_CODEAGENCE TEXT NOT NULL,
    VR_TYPEVIREMENT TEXT NOT NULL,
    CO_CODECOMPTE TEXT,
    VR_IDCOMPTESIG TEXT,
    VR_NUMCOMPTESIG TEXT,
    ID_CLIENTSIG TEXT,
    VR_MONTANTTRANSACTION REAL NOT NULL,
    EJ_CODEEPARGNANTJOURNALIER TEXT NOT NULL,
    CT_CODECARTE TEXT NOT NULL,
    VR_DATECREATION TEXT NOT NULL,
    VR_DATERETRAIT TEXT,
    VR_DATEECRITURE TEXT,
    VR_DATECLOTURE TEXT,
    VR_NUMEROBORDEREAUSIG TEXT,
    VR_NUMEROBORDEREAUTONTINE TEXT,
    VR_STATUT TEXT NOT NULL DEFAULT '0'
);

-- Souscriptions des epargnants : virements depuis un compte a vue du SIG (DAV) ou un compte client (TONTINE),
-- banque mobile (MOBILE : numero de telephone souscrit pour le compte et la carte); SO_STATUT : A active, D desactivee
CREATE TABLE SOUSCRIPTION (
    SO_CODESOUSCRIPTION TEXT PRIMARY KEY,
    AG_CODEAGENCE TEXT NOT NULL,
    EJ_IDEPARGNANTJOURNALIER TEXT NOT NULL,
    SO_TYPESOUSCRIPTION TEXT NOT NULL,
    CO_CODECOMPTE TEXT,
    CT_CODECARTE TEXT,
    ID_CLIENTSIG TEXT,
    AG_CODEAGENCESIG TEXT,
    CL_IDCLIENT TEXT,
    PY_CODEPAYS TEXT,
    SO_TELEPHONE TEXT,
    SO_EMAIL TEXT,
    SO_LIEURESIDENCE TEXT,
    SO_DATESOUSCRIPTION TEXT NOT NULL,
    SO_STATUT TEXT NOT NULL DEFAULT 'A'
);

-- Operations (versements) en attente de validation par leur jeton, sous une souscription (DT_STATUT : N nouvelle, V validee)
CREATE TABLE MOBILEDETAILOPERATIONTONTINE (
    DT_NUMEROTRANSACTION TEXT PRIMARY KEY,
    AG_CODEAGENCE TEXT NOT NULL,
    SO_CODESOUSCRIPTION TEXT,
    EJ_CODEEPARGNANTJOURNALIER TEXT,
    CT_CODECARTE TEXT,
    MI_CODEMISE TEXT,
    DT_PU REAL,
    DT_NOMTIERS TEXT,
    DT_NUMPIECETIERS TEXT,
    PI_CODEPIECE TEXT,
    OP_CODEOPERATEUR TEXT,
    DT_DATESAISIE TEXT NOT NULL,
    DT_DATEVALIDATION TEXT,
    DT_STATUT TEXT NOT NULL DEFAULT 'N'
);

-- Billetage (coupures) des mouvements de caisse d'une piece
CREATE TABLE BILLETAGE (
    BI_IDBILLETAGE INTEGER PRIMARY KEY AUTOINCREMENT,
    AG_CODEAGENCE TEXT NOT NULL,
    MC_NUMPIECE TEXT NOT NULL,
    MC_NUMSEQUENCE TEXT,
    MC_DATEPIECE TEXT,
    CB_CODECOUPURE TEXT NOT NULL,
    PL_CODENUMCOMPTE TEXT,
    BI_QUANTITEENTREE INTEGER NOT NULL DEFAULT 0,
    BI_QUANTITESORTIE INTEGER NOT NULL DEFAULT 0,
    TYPEOPERATION TEXT
);

-- Images (photos 01, signatures 02) enregistrees sous leur nom
CREATE TABLE PHOTOSIGNATURE (
    IM_NOMIMAGE TEXT NOT NULL,
    IM_TYPEIMAGE TEXT NOT NULL,
    IM_IMAGE BLOB NOT NULL,
    IM_DATESAISIE TEXT NOT NULL,
    PRIMARY KEY (IM_NOMIMAGE, IM_TYPEIMAGE)
);

-- Types d'operation
CREATE TABLE TYPEOPERATION (TO_CODETYPEOPERATION TEXT PRIMARY KEY, TO_LIBELLE TEXT NOT NULL);

-- Comptabilite : plan comptable (PL_TYPECOMPTE : 0001 compte terminal), types de schema comptable d'un objet et d'un type
-- d'operation, lignes des schemas
CREATE TABLE PLANCOMPTABLE (
    PL_CODENUMCOMPTE TEXT PRIMARY KEY,
    PL_NUMCOMPTE TEXT NOT NULL,
    PL_LIBELLE TEXT NOT NULL,
    PL_TYPECOMPTE TEXT NOT NULL,
    PL_LETTRAGE TEXT NOT NULL
);

CREATE TABLE TYPESCHEMACOMPTABLE (
    TS_CODETYPESCHEMACOMPTABLE TEXT PRIMARY KEY,
    AG_CODEAGENCE TEXT NOT NULL,
    OB_NOMOBJET TEXT NOT NULL,
    TO_CODETYPEOPERATION TEXT NOT NULL,
    TS_LIBELLE TEXT NOT NULL,
    TS_PREFIXECOMPTE TEXT
);

CREATE TABLE SCHEMACOMPTABLE (
    SC_CODESCHEMACOMPTABLE TEXT PRIMARY KEY,
    SC_SCHEMACOMPTABLECODE TEXT NOT NULL,
    SC_NUMEROORDRE INTEGER NOT NULL,
    TS_CODETYPESCHEMACOMPTABLE TEXT NOT NULL REFERENCES TYPESCHEMACOMPTABLE (TS_CODETYPESCHEMACOMPTABLE),
    JO_CODEJOURNAL TEXT,
    CD_CODECONDITION TEXT,
    ML_CODEMONTANTCALCULER TEXT,
    SC_SENS TEXT NOT NULL,
    SC_COMPTABILISATIONJOURNAL TEXT,
    SC_MONTANTNUMERIQUE TEXT,
    SC_BLOCAGECOMPTE TEXT,
    SC_LIGNECACHEE TEXT,
    SC_AFFICHER TEXT,
    PL_CODENUMCOMPTE TEXT REFERENCES PLANCOMPTABLE (PL_CODENUMCOMPTE),
    SC_LIBELLE TEXT,
    TS_CODETYPESCHEMACOMPTABLESUIVANT TEXT,
    SC_SENSBILLETAGE TEXT
);

-- Valeurs des listes de parametres des agences
CREATE TABLE PARAMETRELISTEVALEUR (
    VP_IDPARAMETRE INTEGER PRIMARY KEY AUTOINCREMENT,
    AG_CODEAGENCE TEXT NOT NULL,
    PL_CODEPARAMETRELISTE TEXT NOT NULL,
    VP_CODE TEXT NOT NULL,
    VP_LIBELLE TEXT,
    SX_CODESEXE TEXT,
    VP_MONTANT REAL,
    VP_TYPEPARAMETRE TEXT,
    VP_DETAIL TEXT,
    VP_VALEUR TEXT
);

-- ------------------------------------------------------------------------------
-- Donnees de reference
-- ------------------------------------------------------------------------------
INSERT INTO PARAMETRE (PP_CODEPARAMETRE, PP_LIBELLE, PP_VALEUR) VALUES
('VERSIONAPK', 'Version de l''APK acceptee', '1.0.0'),
('TAUXCOMMISSIONCINETPAY', 'Taux de la commission CinetPay (%)', '1.5'),
('COMMISSIONMINCINETPAY', 'Commission CinetPay minimale', '100');

INSERT INTO SMSMODELE (SM_CODEMODELE, LG_CODELANGUE, SM_OBJET, SM_LIBELLE) VALUES
('CONNEXION', 'FR', 'Connexion a votre compte', 'Une connexion a votre compte {0} a eu lieu le {1}.'),
('CONNEXION', 'EN', 'Login to your account', 'Your account {0} was logged into on {1}.'),
('MOTPASSEOUBLIE', 'FR', 'Réinitialisation du mot de passe', 'Le code de validation pour réinitialiser le mot de passe du compte {0} est {1}.'),
('MOTPASSEOUBLIE', 'EN', 'Password reset', 'The validation code to reset the password of account {0} is {1}.'),
('TELEPHONEOPERATEUR', 'FR', 'Enregistrement du téléphone', 'Votre téléphone est enregistré pour l''agence {0}. Code de validation : {1}.'),
('TELEPHONEOPERATEUR', 'EN', 'Phone registration', 'Your phone is registered for branch {0}. Validation code: {1}.'),
('CREATIONCLIENT', 'FR', 'Bienvenue', 'Bienvenue {0}. Votre code épargnant est {1} et votre compte {2}.'),
('CREATIONCLIENT', 'EN', 'Welcome', 'Welcome {0}. Your saver code is {1} and your account {2}.'),
('VERSEMENT', 'FR', 'Versement tontine', 'Versement de {0} sur votre carte {1} le {2}. Nouveau solde : {3}. Pièce n° {4}.'),
('VERSEMENT', 'EN', 'Tontine deposit', 'Deposit of {0} to your card {1} on {2}. New balance: {3}. Voucher no. {4}.'),
('REEDITION', 'FR', 'Reçu', 'Reçu n° {0} du {1} : {2} de {3} sur le compte {4}.'),
('REEDITION', 'EN', 'Receipt', 'Receipt no. {0} of {1}: {2} of {3} on account {4}.'),
('SMS15', 'FR', 'Dépôt', 'Dépôt de {0} sur votre compte {1} le {2}. Pièce n° {3}.'),
('SMS15', 'EN', 'Deposit', 'Deposit of {0} to your account {1} on {2}. Voucher no. {3}.'),
('SMS16', 'FR', 'Retrait', 'Retrait de {0} sur votre compte {1} le {2}. Pièce n° {3}.'),
('SMS16', 'EN', 'Withdrawal', 'Withdrawal of {0} from your account {1} on {2}. Voucher no. {3}.');

INSERT INTO SMSTYPEOPERATION (TE_CODESMSTYPEOPERATION, TE_LIBELLE, TE_SENS, TE_ENVOISMS) VALUES
('15', 'Dépôt', 'C', '1'),
('16', 'Retrait', 'D', '1'),
('18', 'Versement de fonds', 'C', '0'),
('19', 'Retrait de fonds', 'D', '0'),
('20', 'Passation de fonds au guichet', 'C', '0');

INSERT INTO PIECEIDENTITE (PI_CODEPIECE, PI_LIBELLE) VALUES
('01', 'Carte nationale d''identité'),
('02', 'Passeport'),
('03', 'Permis de conduire'),
('04', 'Attestation d''identité'),
('05', 'Carte consulaire'),
('06', 'Carte de séjour');

INSERT INTO TONTINEMISE (MI_CODEMISE, MI_VALEUR, MI_LIBELLE) VALUES
('01', 100, '100 FCFA'),
('02', 200, '200 FCFA'),
('03', 250, '250 FCFA'),
('04', 500, '500 FCFA'),
('05', 1000, '1 000 FCFA'),
('06', 1500, '1 500 FCFA'),
('07', 2000, '2 000 FCFA'),
('08', 2500, '2 500 FCFA'),
('09', 5000, '5 000 FCFA'),
('10', 10000, '10 000 FCFA');

INSERT INTO ACTIVITE (AC_CODEACTIVITE, AC_LIBELLE) VALUES
('01', 'Commerce'),
('02', 'Artisanat'),
('03', 'Agriculture'),
('04', 'Elevage'),
('05', 'Transport'),
('06', 'Restauration'),
('07', 'Couture'),
('08', 'Coiffure'),
('09', 'Services'),
('10', 'Autre');

INSERT INTO PAYS (PY_CODEPAYS, PY_LIBELLE, PY_CODEPOSTALE) VALUES
('BF', 'Burkina Faso', '226'),
('BJ', 'Bénin', '229'),
('CI', 'Côte d''Ivoire', '225'),
('CM', 'Cameroun', '237'),
('GN', 'Guinée', '224'),
('ML', 'Mali', '223'),
('NE', 'Niger', '227'),
('SN', 'Sénégal', '221'),
('TG', 'Togo', '228');

INSERT INTO VILLE (VL_CODEVILLE, PY_CODEPAYS, VL_LIBELLE) VALUES
('01', 'CI', 'Abidjan'),
('02', 'CI', 'Bouaké'),
('03', 'CI', 'Yamoussoukro'),
('04', 'CI', 'San-Pédro'),
('05', 'CI', 'Daloa'),
('06', 'BF', 'Ouagadougou'),
('07', 'BF', 'Bobo-Dioulasso'),
('08', 'SN', 'Dakar'),
('09', 'ML', 'Bamako'),
('10', 'TG', 'Lomé'),
('11', 'BJ', 'Cotonou');

INSERT INTO SITUATIONMATRIMONIALE (SM_CODESITUATIONMATRIMONIALE, SM_LIBELLE) VALUES
('01', 'Célibataire'),
('02', 'Marié(e)'),
('03', 'Divorcé(e)'),
('04', 'Veuf(ve)'),
('05', 'Union libre');

INSERT INTO TONTINECARTETYPECARNET (TC_CODECARTETYPECARNET, TC_LIBELLE, TC_MONTANTFRAIS) VALUES
('01', 'Carte', 300),
('02', 'Carnet', 500);

INSERT INTO PROFESSION (PF_CODEPROFESSION, PF_LIBELLE) VALUES
('01', 'Commerçant(e)'),
('02', 'Artisan'),
('03', 'Agriculteur'),
('04', 'Eleveur'),
('05', 'Transporteur'),
('06', 'Restaurateur'),
('07', 'Couturier(ère)'),
('08', 'Coiffeur(se)'),
('09', 'Salarié(e)'),
('10', 'Fonctionnaire'),
('11', 'Elève ou étudiant(e)'),
('12', 'Sans profession'),
('13', 'Autre');

INSERT INTO PERIODICITE (PE_CODEPERIODICITE, PE_LIBELLE) VALUES
('01', 'Journalière'),
('02', 'Hebdomadaire'),
('03', 'Mensuelle');

INSERT INTO FORMEJURIDIQUE (FJ_CODEFORMEJURIDIQUE, FJ_LIBELLE) VALUES
('01', 'Personne physique'),
('02', 'Entreprise individuelle'),
('03', 'SARL'),
('04', 'SA'),
('05', 'SAS'),
('06', 'GIE'),
('07', 'Société coopérative'),
('08', 'Association');

INSERT INTO SEXE (SX_CODESEXE, SX_LIBELLE) VALUES
('F', 'Féminin'),
('M', 'Masculin');

INSERT INTO COMMUNE (CO_CODECOMMUNE, VL_CODEVILLE, CO_LIBELLE) VALUES
('0101', '01', 'Abobo'),
('0102', '01', 'Adjamé'),
('0103', '01', 'Attécoubé'),
('0104', '01', 'Cocody'),
('0105', '01', 'Koumassi'),
('0106', '01', 'Marcory'),
('0107', '01', 'Plateau'),
('0108', '01', 'Port-Bouët'),
('0109', '01', 'Treichville'),
('0110', '01', 'Yopougon'),
('0201', '02', 'Bouaké'),
('0301', '03', 'Yamoussoukro');

-- Messages : codes passes par le service (MSB, GNE) et messages des regles de gestion (WSB)
INSERT INTO MOBILEMESSAGE (MS_CODEMESSAGE, LG_CODELANGUE, MS_LIBELLE) VALUES
('GNE0076', 'FR', 'La journée de travail n''est pas ouverte pour cette agence à cette date.'),
('GNE0076', 'EN', 'The working day is not open for this branch on this date.'),
('MSB0001', 'FR', 'La version du Package APK est obligatoire.'),
('MSB0001', 'EN', 'The APK package version is required.'),
('MSB0002', 'FR', 'Le client ou le membre est obligatoire.'),
('MSB0002', 'EN', 'The customer or member is required.'),
('MSB0003', 'FR', 'Le login est obligatoire.'),
('MSB0003', 'EN', 'The login is required.'),
('MSB0004', 'FR', 'Le mot de passe est obligatoire.'),
('MSB0004', 'EN', 'The password is required.'),
('MSB0005', 'FR', 'La clé de session est obligatoire.'),
('MSB0005', 'EN', 'The session key is required.'),
('MSB0006', 'FR', 'Le type d''opération est obligatoire.'),
('MSB0006', 'EN', 'The operation type is required.'),
('MSB0007', 'FR', 'Le nombre de lignes est obligatoire et doit être un nombre supérieur à zéro.'),
('MSB0007', 'EN', 'The number of lines is required and must be a number greater than zero.'),
('MSB0010', 'FR', 'Le numéro de téléphone (mobile ou fixe) est obligatoire.'),
('MSB0010', 'EN', 'The phone number (mobile or landline) is required.'),
('MSB0011', 'FR', 'Le numéro de téléphone envoyé n''est pas valide, car il contient un '' '' dans ses caractères.'),
('MSB0011', 'EN', 'The phone number sent is not valid because it contains a '' '' character.'),
('MSB0012', 'FR', 'Le numéro de téléphone envoyé n''est pas valide, car il contient un ''-'' dans ses caractères.'),
('MSB0012', 'EN', 'The phone number sent is not valid because it contains a ''-'' character.'),
('MSB0013', 'FR', 'Le code de validation est obligatoire.'),
('MSB0013', 'EN', 'The validation code is required.'),
('MSB0014', 'FR', 'La date de la journée est obligatoire.'),
('MSB0014', 'EN', 'The working day date is required.'),
('MSB0015', 'FR', 'La date envoyée n''est pas valide.'),
('MSB0015', 'EN', 'The date sent is not valid.'),
('MSB0016', 'FR', 'L''heure est obligatoire.'),
('MSB0016', 'EN', 'The time is required.'),
('MSB0022', 'FR', 'L''ancien mot de passe est obligatoire.'),
('MSB0022', 'EN', 'The old password is required.'),
('MSB0023', 'FR', 'L''ancien login est obligatoire.'),
('MSB0023', 'EN', 'The old login is required.'),
('MSB0024', 'FR', 'Le nouveau mot de passe est obligatoire.'),
('MSB0024', 'EN', 'The new password is required.'),
('MSB0025', 'FR', 'Le nouveau login est obligatoire.'),
('MSB0025', 'EN', 'The new login is required.'),
('MSB0027', 'FR', 'L''agence est obligatoire.'),
('MSB0027', 'EN', 'The branch is required.'),
('MSB0028', 'FR', 'L''opérateur est obligatoire.'),
('MSB0028', 'EN', 'The operator is required.'),
('MSB0030', 'FR', 'La date de début est obligatoire.'),
('MSB0030', 'EN', 'The start date is required.'),
('MSB0031', 'FR', 'La date de fin est obligatoire.'),
('MSB0031', 'EN', 'The end date is required.'),
('MSB0032', 'FR', 'La date de début n''est pas valide.'),
('MSB0032', 'EN', 'The start date is not valid.'),
('MSB0033', 'FR', 'La date de fin n''est pas valide.'),
('MSB0033', 'EN', 'The end date is not valid.'),
('MSB0034', 'FR', 'Le type d''opération envoyé n''existe pas.'),
('MSB0034', 'EN', 'The operation type sent does not exist.'),
('MSB0046', 'FR', 'Le type de pièce d''identité est obligatoire.'),
('MSB0046', 'EN', 'The identity document type is required.'),
('MSB0047', 'FR', 'Le numéro de la pièce d''identité est obligatoire.'),
('MSB0047', 'EN', 'The identity document number is required.'),
('MSB0059', 'FR', 'Le montant est obligatoire.'),
('MSB0059', 'EN', 'The amount is required.'),
('MSB0060', 'FR', 'Le montant doit être un nombre.'),
('MSB0060', 'EN', 'The amount must be a number.'),
('MSB0065', 'FR', 'La date de début doit être antérieure ou égale à la date de fin.'),
('MSB0065', 'EN', 'The start date must be on or before the end date.'),
('MSB0066', 'FR', 'Le nom de l''épargnant est obligatoire.'),
('MSB0066', 'EN', 'The saver''s last name is required.'),
('MSB0067', 'FR', 'Le prénom de l''épargnant est obligatoire.'),
('MSB0067', 'EN', 'The saver''s first name is required.'),
('MSB0072', 'FR', 'La commune est obligatoire.'),
('MSB0072', 'EN', 'The commune is required.'),
('MSB0074', 'FR', 'L''agence est obligatoire.'),
('MSB0074', 'EN', 'The branch is required.'),
('MSB0081', 'FR', 'Le lieu de naissance est obligatoire.'),
('MSB0081', 'EN', 'The place of birth is required.'),
('MSB0082', 'FR', 'Le régime matrimonial est obligatoire.'),
('MSB0082', 'EN', 'The matrimonial regime is required.'),
('MSB0084', 'FR', 'La nationalité est obligatoire.'),
('MSB0084', 'EN', 'The nationality is required.'),
('MSB0085', 'FR', 'L''adresse géographique est obligatoire.'),
('MSB0085', 'EN', 'The address is required.'),
('MSB0086', 'FR', 'La profession est obligatoire.'),
('MSB0086', 'EN', 'The profession is required.'),
('MSB0087', 'FR', 'La situation matrimoniale est obligatoire.'),
('MSB0087', 'EN', 'The marital status is required.'),
('MSB0155', 'FR', 'Le code du client est obligatoire.'),
('MSB0155', 'EN', 'The customer code is required.'),
('MSB0157', 'FR', 'Le code de la carte est obligatoire.'),
('MSB0157', 'EN', 'The card code is required.'),
('MSB0202', 'FR', 'Le nom du tiers est obligatoire.'),
('MSB0202', 'EN', 'The third party''s name is required.'),
('MSB0203', 'FR', 'Le code de l''opérateur est obligatoire.'),
('MSB0203', 'EN', 'The operator code is required.'),
('MSB0230', 'FR', 'Le type d''opération SMS est obligatoire.'),
('MSB0230', 'EN', 'The SMS operation type is required.'),
('MSB0231', 'FR', 'La mise est obligatoire.'),
('MSB0231', 'EN', 'The stake is required.'),
('MSB0232', 'FR', 'Le premier code du sticker est obligatoire.'),
('MSB0232', 'EN', 'The first sticker code is required.'),
('MSB0233', 'FR', 'Le second code du sticker est obligatoire.'),
('MSB0233', 'EN', 'The second sticker code is required.'),
('MSB0236', 'FR', 'Le type d''opérateur est obligatoire.'),
('MSB0236', 'EN', 'The operator type is required.'),
('MSB0237', 'FR', 'L''opérateur guichet est obligatoire.'),
('MSB0237', 'EN', 'The counter operator is required.'),
('MSB0240', 'FR', 'Le numéro de téléphone de l''opérateur est obligatoire.'),
('MSB0240', 'EN', 'The operator''s phone number is required.'),
('MSB0241', 'FR', 'L''adresse MAC est obligatoire.'),
('MSB0241', 'EN', 'The MAC address is required.'),
('MSB0255', 'FR', 'La langue est obligatoire.'),
('MSB0255', 'EN', 'The language is required.'),
('MSB0257', 'FR', 'La carte est obligatoire.'),
('MSB0257', 'EN', 'The card is required.'),
('MSB0258', 'FR', 'Le numéro de pièce est obligatoire.'),
('MSB0258', 'EN', 'The voucher number is required.'),
('MSB0261', 'FR', 'Le numéro de pièce doit être un nombre.'),
('MSB0261', 'EN', 'The voucher number must be a number.'),
('MSB0264', 'FR', 'Le nom de l''image est obligatoire.'),
('MSB0264', 'EN', 'The image name is required.'),
('MSB0268', 'FR', 'Le commercial est obligatoire.'),
('MSB0268', 'EN', 'The sales agent is required.'),
('MSB0270', 'FR', 'Le nombre d''enfants est obligatoire.'),
('MSB0270', 'EN', 'The number of children is required.'),
('MSB0271', 'FR', 'Le nombre d''enfants doit être un nombre.'),
('MSB0271', 'EN', 'The number of children must be a number.'),
('MSB0278', 'FR', 'Aucun compte n''est associé à ce client.'),
('MSB0278', 'EN', 'No account is linked to this customer.'),
('WSB0001', 'FR', 'Aucun enregistrement trouvé.'),
('WSB0001', 'EN', 'No record found.'),
('WSB0002', 'FR', 'Cette version de l''application n''est plus valide, veuillez la mettre à jour.'),
('WSB0002', 'EN', 'This version of the application is no longer valid, please update it.'),
('WSB0003', 'FR', 'Votre session n''est pas valide, veuillez vous reconnecter.'),
('WSB0003', 'EN', 'Your session is not valid, please log in again.'),
('WSB0004', 'FR', 'Ce terminal n''a pas de licence.'),
('WSB0004', 'EN', 'This device has no licence.'),
('WSB0005', 'FR', 'La licence de ce terminal a expiré.'),
('WSB0005', 'EN', 'This device''s licence has expired.'),
('WSB0006', 'FR', 'Login ou mot de passe incorrect.'),
('WSB0006', 'EN', 'Incorrect login or password.'),
('WSB0007', 'FR', 'Connexion réussie.'),
('WSB0007', 'EN', 'Login successful.'),
('WSB0008', 'FR', 'Déconnexion réussie.'),
('WSB0008', 'EN', 'Logout successful.'),
('WSB0009', 'FR', 'Client introuvable.'),
('WSB0009', 'EN', 'Customer not found.'),
('WSB0010', 'FR', 'Opération réussie.'),
('WSB0010', 'EN', 'Operation successful.'),
('WSB0011', 'FR', 'Aucun compte n''est associé à ce contact.'),
('WSB0011', 'EN', 'No account is linked to this contact.'),
('WSB0012', 'FR', 'Le code de validation, la date ou l''heure ne correspond à aucune demande en cours.'),
('WSB0012', 'EN', 'The validation code, date or time matches no pending request.'),
('WSB0013', 'FR', 'La génération de licence n''est pas assurée par ce service.'),
('WSB0013', 'EN', 'Licence generation is not provided by this service.'),
('WSB0014', 'FR', 'L''ancien login ou l''ancien mot de passe est incorrect.'),
('WSB0014', 'EN', 'The old login or old password is incorrect.'),
('WSB0015', 'FR', 'Le nouveau login est déjà utilisé.'),
('WSB0015', 'EN', 'The new login is already in use.'),
('WSB0016', 'FR', 'Ce téléphone n''est pas enregistré pour cette agence.'),
('WSB0016', 'EN', 'This phone is not registered for this branch.'),
('WSB0017', 'FR', 'Le code de validation est incorrect ou a déjà été utilisé.'),
('WSB0017', 'EN', 'The validation code is incorrect or has already been used.'),
('WSB0018', 'FR', 'L''épargnant est introuvable.'),
('WSB0018', 'EN', 'The saver was not found.'),
('WSB0019', 'FR', 'Le commercial final doit être différent du commercial initial.'),
('WSB0019', 'EN', 'The final sales agent must differ from the initial one.'),
('WSB0020', 'FR', 'L''épargnant n''est pas dans le portefeuille du commercial initial.'),
('WSB0020', 'EN', 'The saver is not in the initial sales agent''s portfolio.'),
('WSB0021', 'FR', 'La carte est introuvable.'),
('WSB0021', 'EN', 'The card was not found.'),
('WSB0022', 'FR', 'Le solde du compte est insuffisant.'),
('WSB0022', 'EN', 'The account balance is insufficient.'),
('WSB0023', 'FR', 'La carte n''appartient pas à cet épargnant.'),
('WSB0023', 'EN', 'The card does not belong to this saver.'),
('WSB0024', 'FR', 'La transaction est introuvable ou n''est pas à cette étape.'),
('WSB0024', 'EN', 'The transaction was not found or is not at this step.'),
('WSB0025', 'FR', 'Le montant est insuffisant pour couvrir la commission.'),
('WSB0025', 'EN', 'The amount is too small to cover the commission.'),
('WSB0026', 'FR', 'Aucune souscription mobile pour ce numéro de téléphone dans cette agence.'),
('WSB0026', 'EN', 'No mobile subscription for this phone number in this branch.'),
('WSB0027', 'FR', 'La transaction est introuvable.'),
('WSB0027', 'EN', 'The transaction was not found.'),
('WSB0028', 'FR', 'Aucune image de ce nom.'),
('WSB0028', 'EN', 'No image by that name.');
