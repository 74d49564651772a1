namespace LMS.App.UI.I18N {
    using System;
    
    
    /// <summary>
    ///   Uma classe de recurso fortemente tipado, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str, ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Expressions {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Expressions() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache utilizada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LMS.App.UI.I18N.Expressions", typeof(Expressions).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do encadeamento atual para todas as
        ///   pesquisas de recursos que usam essa classe de recurso fortemente tipada.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Cancelar.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Cancelar.
        /// </summary>
        public static string DialogDefaultCancel {
            get {
                return ResourceManager.GetString("DialogDefaultCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Confirmar.
        /// </summary>
        public static string DialogDefaultConfirm {
            get {
                return ResourceManager.GetString("DialogDefaultConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Aviso.
        /// </summary>
        public static string DialogGenericTitleWarning {
            get {
                return ResourceManager.GetString("DialogGenericTitleWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Incluir.
        /// </summary>
        public static string DialogHomePlatformChangeAddButton {
            get {
                return ResourceManager.GetString("DialogHomePlatformChangeAddButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a domínio.
        /// </summary>
        public static string DialogHomePlatformChangeAddPromptPlaceholder {
            get {
                return ResourceManager.GetString("DialogHomePlatformChangeAddPromptPlaceholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Incluir plataforma.
        /// </summary>
        public static string DialogHomePlatformChangeAddPromptTitle {
            get {
                return ResourceManager.GetString("DialogHomePlatformChangeAddPromptTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não é possível deletar a plataforma atual.
        /// </summary>
        public static string DialogHomePlatformChangeDeleteIsUsing {
            get {
                return ResourceManager.GetString("DialogHomePlatformChangeDeleteIsUsing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Para deletar uma plataforma, segure e arraste o botão para fora.
        /// </summary>
        public static string DialogHomePlatformChangeDeleteWarning {
            get {
                return ResourceManager.GetString("DialogHomePlatformChangeDeleteWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Trocar de plataforma.
        /// </summary>
        public static string DialogHomePlatformChangeTitle {
            get {
                return ResourceManager.GetString("DialogHomePlatformChangeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Escolher da galeria.
        /// </summary>
        public static string DialogUserProfileChangePhotoSelectFromGallery {
            get {
                return ResourceManager.GetString("DialogUserProfileChangePhotoSelectFromGallery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Tirar foto.
        /// </summary>
        public static string DialogUserProfileChangePhotoTakePhoto {
            get {
                return ResourceManager.GetString("DialogUserProfileChangePhotoTakePhoto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Você precisa de uma conexão de internet para isso.
        /// </summary>
        public static string DisconnectedAlert {
            get {
                return ResourceManager.GetString("DisconnectedAlert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não foi possível mostrar o conteúdo.
        /// </summary>
        public static string ErrorViewCouldntDisplayContents {
            get {
                return ResourceManager.GetString("ErrorViewCouldntDisplayContents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Voltar.
        /// </summary>
        public static string ErrorViewGoBack {
            get {
                return ResourceManager.GetString("ErrorViewGoBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Tentar novamente.
        /// </summary>
        public static string ErrorViewTryAgain {
            get {
                return ResourceManager.GetString("ErrorViewTryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Sair.
        /// </summary>
        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Câmera.
        /// </summary>
        public static string GenericCamera {
            get {
                return ResourceManager.GetString("GenericCamera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Cancelar.
        /// </summary>
        public static string GenericCancel {
            get {
                return ResourceManager.GetString("GenericCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Erro.
        /// </summary>
        public static string GenericError {
            get {
                return ResourceManager.GetString("GenericError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Galeria.
        /// </summary>
        public static string GenericGallery {
            get {
                return ResourceManager.GetString("GenericGallery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Imagem.
        /// </summary>
        public static string GenericImage {
            get {
                return ResourceManager.GetString("GenericImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Selecionar.
        /// </summary>
        public static string GenericSelect {
            get {
                return ResourceManager.GetString("GenericSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Vídeo.
        /// </summary>
        public static string GenericVideo {
            get {
                return ResourceManager.GetString("GenericVideo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Acessar.
        /// </summary>
        public static string LoginPageAccess {
            get {
                return ResourceManager.GetString("LoginPageAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Login ou senha inválidos.
        /// </summary>
        public static string LoginPageInvalidUserOrPassword {
            get {
                return ResourceManager.GetString("LoginPageInvalidUserOrPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Login.
        /// </summary>
        public static string LoginPageLoginEntryPlaceholder {
            get {
                return ResourceManager.GetString("LoginPageLoginEntryPlaceholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Senha.
        /// </summary>
        public static string LoginPagePasswordEntryPlaceholder {
            get {
                return ResourceManager.GetString("LoginPagePasswordEntryPlaceholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Perfil.
        /// </summary>
        public static string MasterDetailPageProfileButton {
            get {
                return ResourceManager.GetString("MasterDetailPageProfileButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Enviar.
        /// </summary>
        public static string MediaCreatePageButtonSubmit {
            get {
                return ResourceManager.GetString("MediaCreatePageButtonSubmit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Ocorreu um erro ao salvar!.
        /// </summary>
        public static string MediaCreatePageError {
            get {
                return ResourceManager.GetString("MediaCreatePageError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Categoria.
        /// </summary>
        public static string MediaCreatePageFieldCategory {
            get {
                return ResourceManager.GetString("MediaCreatePageFieldCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Descrição.
        /// </summary>
        public static string MediaCreatePageFieldDescription {
            get {
                return ResourceManager.GetString("MediaCreatePageFieldDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Nome.
        /// </summary>
        public static string MediaCreatePageFieldName {
            get {
                return ResourceManager.GetString("MediaCreatePageFieldName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Salvo com sucesso!.
        /// </summary>
        public static string MediaCreatePageSuccess {
            get {
                return ResourceManager.GetString("MediaCreatePageSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Incluir mídias.
        /// </summary>
        public static string MediaCreatePageTitle {
            get {
                return ResourceManager.GetString("MediaCreatePageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Incluir mídias.
        /// </summary>
        public static string MediaPageAddMedia {
            get {
                return ResourceManager.GetString("MediaPageAddMedia", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Gravar vídeo.
        /// </summary>
        public static string MediaWebViewPageRecordVideo {
            get {
                return ResourceManager.GetString("MediaWebViewPageRecordVideo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não foi possível salvar este arquivo.
        /// </summary>
        public static string MediaWebViewPageRecordVideoError {
            get {
                return ResourceManager.GetString("MediaWebViewPageRecordVideoError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Você precisa conceder a permissão para acessar a câmera deste aparelho. Acesse o gerenciador de aplicativos para isto.
        /// </summary>
        public static string MediaWebViewPageRecordVideoPermissionError {
            get {
                return ResourceManager.GetString("MediaWebViewPageRecordVideoPermissionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Escolher da galeria.
        /// </summary>
        public static string MediaWebViewPageSelectFromGallery {
            get {
                return ResourceManager.GetString("MediaWebViewPageSelectFromGallery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não foi possível salvar este arquivo.
        /// </summary>
        public static string MediaWebViewPageSelectFromGalleryError {
            get {
                return ResourceManager.GetString("MediaWebViewPageSelectFromGalleryError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Você precisa conceder a permissão para acessar a galeria deste aparelho. Acesse o gerenciador de aplicativos para isto.
        /// </summary>
        public static string MediaWebViewPageSelectFromGalleryPermissionError {
            get {
                return ResourceManager.GetString("MediaWebViewPageSelectFromGalleryPermissionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Tirar foto.
        /// </summary>
        public static string MediaWebViewPageTakePhoto {
            get {
                return ResourceManager.GetString("MediaWebViewPageTakePhoto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não foi possível salvar este arquivo.
        /// </summary>
        public static string MediaWebViewPageTakePhotoError {
            get {
                return ResourceManager.GetString("MediaWebViewPageTakePhotoError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Você precisa conceder a permissão para acessar a câmera deste aparelho. Acesse o gerenciador de aplicativos para isto.
        /// </summary>
        public static string MediaWebViewPageTakePhotoPermissionError {
            get {
                return ResourceManager.GetString("MediaWebViewPageTakePhotoPermissionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a ok.
        /// </summary>
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Ler QR code.
        /// </summary>
        public static string PageCoreQRCodeScannerTitle {
            get {
                return ResourceManager.GetString("PageCoreQRCodeScannerTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Início.
        /// </summary>
        public static string PageHomeHomePageTitle {
            get {
                return ResourceManager.GetString("PageHomeHomePageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Utilize o botão de login para acessar a plataforma.
        /// </summary>
        public static string PageHomeIntroTourStep1Description {
            get {
                return ResourceManager.GetString("PageHomeIntroTourStep1Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Login.
        /// </summary>
        public static string PageHomeIntroTourStep1Title {
            get {
                return ResourceManager.GetString("PageHomeIntroTourStep1Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Utilize esse botão para trocar a plataforma que você está acessando. Pressione e segura este botão para apagar uma plataforma.
        /// </summary>
        public static string PageHomeIntroTourStep2Description {
            get {
                return ResourceManager.GetString("PageHomeIntroTourStep2Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Plataforma.
        /// </summary>
        public static string PageHomeIntroTourStep2Title {
            get {
                return ResourceManager.GetString("PageHomeIntroTourStep2Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Acesse a página de perfil para gerenciar sua foto e senha de acesso.
        /// </summary>
        public static string PageHomeIntroTourStep3Description {
            get {
                return ResourceManager.GetString("PageHomeIntroTourStep3Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Perfil.
        /// </summary>
        public static string PageHomeIntroTourStep3Title {
            get {
                return ResourceManager.GetString("PageHomeIntroTourStep3Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Deseja confirmar a sua presença nesta atividade?.
        /// </summary>
        public static string PageQRCodeScannerAlertConfirmAttendance {
            get {
                return ResourceManager.GetString("PageQRCodeScannerAlertConfirmAttendance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Presença confirmada.
        /// </summary>
        public static string PageQRCodeScannerAlertConfirmAttendanceSuccess {
            get {
                return ResourceManager.GetString("PageQRCodeScannerAlertConfirmAttendanceSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Ocorreu um erro ao realizar essa operação.
        /// </summary>
        public static string PageQRCodeScannerAlertError {
            get {
                return ResourceManager.GetString("PageQRCodeScannerAlertError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Este código QR não é válido.
        /// </summary>
        public static string PageQRCodeScannerAlertWrongData {
            get {
                return ResourceManager.GetString("PageQRCodeScannerAlertWrongData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Registrar presença manualmente.
        /// </summary>
        public static string PageQRCodeScannerEnterManually {
            get {
                return ResourceManager.GetString("PageQRCodeScannerEnterManually", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Token invalido.
        /// </summary>
        public static string PageQRCodeScannerEnterManuallyAlertError {
            get {
                return ResourceManager.GetString("PageQRCodeScannerEnterManuallyAlertError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Fique de frente para o QR code e ele será lido automaticamente.
        /// </summary>
        public static string PageQRCodeScannerInstructions {
            get {
                return ResourceManager.GetString("PageQRCodeScannerInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Todos.
        /// </summary>
        public static string PageMediaMenuAllMedias {
            get {
                return ResourceManager.GetString("PageMediaMenuAllMedias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Categorias.
        /// </summary>
        public static string PageMediaMenuCategories {
            get {
                return ResourceManager.GetString("PageMediaMenuCategories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Destacados.
        /// </summary>
        public static string PageMediaMenuHighlightedMedias {
            get {
                return ResourceManager.GetString("PageMediaMenuHighlightedMedias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Domínio.
        /// </summary>
        public static string PlatformPageDomain {
            get {
                return ResourceManager.GetString("PlatformPageDomain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a domínio.
        /// </summary>
        public static string PlatformPageDomainEntryPlaceholder {
            get {
                return ResourceManager.GetString("PlatformPageDomainEntryPlaceholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Acessar Plataforma.
        /// </summary>
        public static string PlatformPagePlatformAccess {
            get {
                return ResourceManager.GetString("PlatformPagePlatformAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a URL da plataforma não encontrada.
        /// </summary>
        public static string PlatformPagePlatformUrlNotFound {
            get {
                return ResourceManager.GetString("PlatformPagePlatformUrlNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Para acessar uma plataforma informe abaixo o domínio desejado.
        /// </summary>
        public static string PlatformPageWelcomeMessage {
            get {
                return ResourceManager.GetString("PlatformPageWelcomeMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a A conexão com o servidor está ruim, tente novamente em instantes.
        /// </summary>
        public static string RequestBadConnection {
            get {
                return ResourceManager.GetString("RequestBadConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Tivemos um problema no serviço. Tente novamente em instantes, se o erro persistir aguarde alguns minutos.
        /// </summary>
        public static string RequestServerError {
            get {
                return ResourceManager.GetString("RequestServerError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a O tempo para conexão com o servidor esgotou, tente novamente em instantes.
        /// </summary>
        public static string RequestTimedOut {
            get {
                return ResourceManager.GetString("RequestTimedOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Pesquisar.
        /// </summary>
        public static string SearchDialogConfirmButton {
            get {
                return ResourceManager.GetString("SearchDialogConfirmButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Sua pesquisa.
        /// </summary>
        public static string SearchDialogPlaceholder {
            get {
                return ResourceManager.GetString("SearchDialogPlaceholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Pesquisar.
        /// </summary>
        public static string SearchDialogTitle {
            get {
                return ResourceManager.GetString("SearchDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Seu Perfil.
        /// </summary>
        public static string UserProfilePage {
            get {
                return ResourceManager.GetString("UserProfilePage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Escolher da Câmera.
        /// </summary>
        public static string UserProfilePageCamera {
            get {
                return ResourceManager.GetString("UserProfilePageCamera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Você só pode escolher uma imagem JPG ou PNG.
        /// </summary>
        public static string UserProfilePageChangeAvatarError {
            get {
                return ResourceManager.GetString("UserProfilePageChangeAvatarError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Trocar senha.
        /// </summary>
        public static string UserProfilePageChangePassword {
            get {
                return ResourceManager.GetString("UserProfilePageChangePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Trocar senha.
        /// </summary>
        public static string UserProfilePageChangePasswordButton {
            get {
                return ResourceManager.GetString("UserProfilePageChangePasswordButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Sua senha não foi alterada!.
        /// </summary>
        public static string UserProfilePageChangePasswordFail {
            get {
                return ResourceManager.GetString("UserProfilePageChangePasswordFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Senha alterada com sucesso!.
        /// </summary>
        public static string UserProfilePageChangePasswordSuccess {
            get {
                return ResourceManager.GetString("UserProfilePageChangePasswordSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Senha atual.
        /// </summary>
        public static string UserProfilePageCurrentPassword {
            get {
                return ResourceManager.GetString("UserProfilePageCurrentPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Nova senha.
        /// </summary>
        public static string UserProfilePageNewPassword {
            get {
                return ResourceManager.GetString("UserProfilePageNewPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Confirme a nova senha.
        /// </summary>
        public static string UserProfilePageNewPasswordConfirmation {
            get {
                return ResourceManager.GetString("UserProfilePageNewPasswordConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a As senhas não conferem!.
        /// </summary>
        public static string UserProfilePagePasswordConfirmationsDoesntMatch {
            get {
                return ResourceManager.GetString("UserProfilePagePasswordConfirmationsDoesntMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Escolher de outro diretório.
        /// </summary>
        public static string UserProfilePageSelectImage {
            get {
                return ResourceManager.GetString("UserProfilePageSelectImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Categoria.
        /// </summary>
        public static string PageMediaCategoryTitle {
            get {
                return ResourceManager.GetString("PageMediaCategoryTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Pesquisar por.
        /// </summary>
        public static string GenericSearchFor {
            get {
                return ResourceManager.GetString("GenericSearchFor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Filtrar por.
        /// </summary>
        public static string PageMediaCategoryFilterBy {
            get {
                return ResourceManager.GetString("PageMediaCategoryFilterBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Configurações.
        /// </summary>
        public static string PageSettingsTitle {
            get {
                return ResourceManager.GetString("PageSettingsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Precisamos dessa permissão para poder salvar mídias para ver offline, conceda e digite novamente.
        /// </summary>
        public static string CorePermissionStorageNeeded {
            get {
                return ResourceManager.GetString("CorePermissionStorageNeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a O serviço está configurado para ser acessado somente através de WiFi.
        /// </summary>
        public static string RequestAllowedOnlyOnWifi {
            get {
                return ResourceManager.GetString("RequestAllowedOnlyOnWifi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Baixando....
        /// </summary>
        public static string PageBaseStatusDownloading {
            get {
                return ResourceManager.GetString("PageBaseStatusDownloading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Você está sem internet, confira as mídias disponíveis offline!.
        /// </summary>
        public static string PageBaseStatusOffline {
            get {
                return ResourceManager.GetString("PageBaseStatusOffline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Este conteúdo não está disponível offline, conecte-se e tente novamente.
        /// </summary>
        public static string SystemNotAllowedOffline {
            get {
                return ResourceManager.GetString("SystemNotAllowedOffline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Continuar offline.
        /// </summary>
        public static string DialogConnectionChangeKeepOfflineButton {
            get {
                return ResourceManager.GetString("DialogConnectionChangeKeepOfflineButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Continuar online.
        /// </summary>
        public static string DialogConnectionChangeKeepOnlineButton {
            get {
                return ResourceManager.GetString("DialogConnectionChangeKeepOnlineButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Alguns arquivos não serão mostrados ou baixados.
        /// </summary>
        public static string DialogConnectionChangeOfflineText {
            get {
                return ResourceManager.GetString("DialogConnectionChangeOfflineText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Todas mídias estão disponíveis.
        /// </summary>
        public static string DialogConnectionChangeOnlineText {
            get {
                return ResourceManager.GetString("DialogConnectionChangeOnlineText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Aplicar Filtro.
        /// </summary>
        public static string GenericExecuteFilter {
            get {
                return ResourceManager.GetString("GenericExecuteFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Filtrar.
        /// </summary>
        public static string GenericFilter {
            get {
                return ResourceManager.GetString("GenericFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Carregar mais.
        /// </summary>
        public static string GenericGetMore {
            get {
                return ResourceManager.GetString("GenericGetMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Tipo de mídia.
        /// </summary>
        public static string PageMediaFilterMediaType {
            get {
                return ResourceManager.GetString("PageMediaFilterMediaType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Nome.
        /// </summary>
        public static string PageMediaFilterName {
            get {
                return ResourceManager.GetString("PageMediaFilterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Filtrar por.
        /// </summary>
        public static string PageMediaFilters {
            get {
                return ResourceManager.GetString("PageMediaFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Tipo.
        /// </summary>
        public static string PageMediaFilterType {
            get {
                return ResourceManager.GetString("PageMediaFilterType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Acessar conteúdo.
        /// </summary>
        public static string PageMediaViewAccessContent {
            get {
                return ResourceManager.GetString("PageMediaViewAccessContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Você comentou em:.
        /// </summary>
        public static string PageMediaViewCommentedOn {
            get {
                return ResourceManager.GetString("PageMediaViewCommentedOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Descrição.
        /// </summary>
        public static string PageMediaViewDescription {
            get {
                return ResourceManager.GetString("PageMediaViewDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Baixar.
        /// </summary>
        public static string PageMediaViewDownload {
            get {
                return ResourceManager.GetString("PageMediaViewDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Curtir.
        /// </summary>
        public static string PageMediaViewLike {
            get {
                return ResourceManager.GetString("PageMediaViewLike", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Avaliação.
        /// </summary>
        public static string PageMediaViewRating {
            get {
                return ResourceManager.GetString("PageMediaViewRating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Descurtir.
        /// </summary>
        public static string PageMediaViewUnlike {
            get {
                return ResourceManager.GetString("PageMediaViewUnlike", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Downloads.
        /// </summary>
        public static string PageSettingsDownloadGroup {
            get {
                return ResourceManager.GetString("PageSettingsDownloadGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Baixar apenas com WiFi.
        /// </summary>
        public static string PageSettingsDownloadGroupDownloadOnlyUsingWifi {
            get {
                return ResourceManager.GetString("PageSettingsDownloadGroupDownloadOnlyUsingWifi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Geral.
        /// </summary>
        public static string PageSettingsGenericGroup {
            get {
                return ResourceManager.GetString("PageSettingsGenericGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Restaurar às configurações originais.
        /// </summary>
        public static string PageSettingsGenericGroupReset {
            get {
                return ResourceManager.GetString("PageSettingsGenericGroupReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Continuamente disponível.
        /// </summary>
        public static string PageMediaViewAvavailabilityAlways {
            get {
                return ResourceManager.GetString("PageMediaViewAvavailabilityAlways", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Inicia em: {0}.
        /// </summary>
        public static string PageMediaViewAvavailabilitySince {
            get {
                return ResourceManager.GetString("PageMediaViewAvavailabilitySince", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Inicia em: {0} e termina em: {1}.
        /// </summary>
        public static string PageMediaViewAvavailabilitySinceUntil {
            get {
                return ResourceManager.GetString("PageMediaViewAvavailabilitySinceUntil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Termina em: {0}.
        /// </summary>
        public static string PageMediaViewAvavailabilityUntil {
            get {
                return ResourceManager.GetString("PageMediaViewAvavailabilityUntil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a em {0}.
        /// </summary>
        public static string PageMediaViewCategory {
            get {
                return ResourceManager.GetString("PageMediaViewCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Nenhuma categoria.
        /// </summary>
        public static string PageMediaViewCategoryEmpty {
            get {
                return ResourceManager.GetString("PageMediaViewCategoryEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a {0} Comentários.
        /// </summary>
        public static string PageMediaViewCommentCountMulti {
            get {
                return ResourceManager.GetString("PageMediaViewCommentCountMulti", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a {0} Comentário.
        /// </summary>
        public static string PageMediaViewCommentCountSingle {
            get {
                return ResourceManager.GetString("PageMediaViewCommentCountSingle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Escreva aqui o seu comentário.
        /// </summary>
        public static string PageMediaViewCommentDialogText {
            get {
                return ResourceManager.GetString("PageMediaViewCommentDialogText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Comentar.
        /// </summary>
        public static string PageMediaViewCommentDialogTitle {
            get {
                return ResourceManager.GetString("PageMediaViewCommentDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Informações.
        /// </summary>
        public static string PageMediaViewMenuInfo {
            get {
                return ResourceManager.GetString("PageMediaViewMenuInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a {0} Visualizações.
        /// </summary>
        public static string PageMediaViewViewCountMulti {
            get {
                return ResourceManager.GetString("PageMediaViewViewCountMulti", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a {0} Visualização.
        /// </summary>
        public static string PageMediaViewViewCountSingle {
            get {
                return ResourceManager.GetString("PageMediaViewViewCountSingle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Acessar Gerenciador de Downloads.
        /// </summary>
        public static string PageSettingsDownloadGroupAccessDownloadManager {
            get {
                return ResourceManager.GetString("PageSettingsDownloadGroupAccessDownloadManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Gerenciador de downloads.
        /// </summary>
        public static string PageDownloadManager {
            get {
                return ResourceManager.GetString("PageDownloadManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Vídeos Offline.
        /// </summary>
        public static string PageDownloadManagerMediasGroup {
            get {
                return ResourceManager.GetString("PageDownloadManagerMediasGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Excluir todos.
        /// </summary>
        public static string PageDownloadManagerMediasDeleteMulti {
            get {
                return ResourceManager.GetString("PageDownloadManagerMediasDeleteMulti", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Excluir.
        /// </summary>
        public static string PageDownloadManagerMediasDeleteSingle {
            get {
                return ResourceManager.GetString("PageDownloadManagerMediasDeleteSingle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Deseja realmente apagar?.
        /// </summary>
        public static string PageMediaViewAlertDeleteWarning {
            get {
                return ResourceManager.GetString("PageMediaViewAlertDeleteWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Este tipo de arquivo não é suportado.
        /// </summary>
        public static string PageMediaViewAlertFileNotSupported {
            get {
                return ResourceManager.GetString("PageMediaViewAlertFileNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Cancelar download.
        /// </summary>
        public static string PageMediaViewCancelDownload {
            get {
                return ResourceManager.GetString("PageMediaViewCancelDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não foi possível obter os dados sobre o uso do conteúdo que você acessa.
        /// </summary>
        public static string DialogTermsOfUseGetDataError {
            get {
                return ResourceManager.GetString("DialogTermsOfUseGetDataError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não foi possível confirmar sua aceitação. Tente novamente em alguns instantes.
        /// </summary>
        public static string DialogTermsOfUseAcceptError {
            get {
                return ResourceManager.GetString("DialogTermsOfUseAcceptError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Versão do seu aplicativo não suportada. Por favor, atualize o aplicativo.
        /// </summary>
        public static string GenericAlertWarnInvalidPlatformVersion {
            get {
                return ResourceManager.GetString("GenericAlertWarnInvalidPlatformVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a há 1 dia.
        /// </summary>
        public static string VCDateToElapsedTimeDayAgo {
            get {
                return ResourceManager.GetString("VCDateToElapsedTimeDayAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a há {0} dias.
        /// </summary>
        public static string VCDateToElapsedTimeDaysAgo {
            get {
                return ResourceManager.GetString("VCDateToElapsedTimeDaysAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a há 1 hora.
        /// </summary>
        public static string VCDateToElapsedTimeHourAgo {
            get {
                return ResourceManager.GetString("VCDateToElapsedTimeHourAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a há {0} horas.
        /// </summary>
        public static string VCDateToElapsedTimeHoursAgo {
            get {
                return ResourceManager.GetString("VCDateToElapsedTimeHoursAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a agora.
        /// </summary>
        public static string VCDateToElapsedTimeJustNow {
            get {
                return ResourceManager.GetString("VCDateToElapsedTimeJustNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a há 1 minuto.
        /// </summary>
        public static string VCDateToElapsedTimeMinuteAgo {
            get {
                return ResourceManager.GetString("VCDateToElapsedTimeMinuteAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a há {0} minutos.
        /// </summary>
        public static string VCDateToElapsedTimeMinutesAgo {
            get {
                return ResourceManager.GetString("VCDateToElapsedTimeMinutesAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Remover notificação.
        /// </summary>
        public static string PageNotificationDetailDeleteButton {
            get {
                return ResourceManager.GetString("PageNotificationDetailDeleteButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Carregar mais.
        /// </summary>
        public static string PageNotificationGetMoreButton {
            get {
                return ResourceManager.GetString("PageNotificationGetMoreButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Pesquisar.
        /// </summary>
        public static string PageNotificationSearchButton {
            get {
                return ResourceManager.GetString("PageNotificationSearchButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Sua pesquisa.
        /// </summary>
        public static string PageNotificationSearchPlaceholder {
            get {
                return ResourceManager.GetString("PageNotificationSearchPlaceholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Notificações.
        /// </summary>
        public static string PageNotificationTitle {
            get {
                return ResourceManager.GetString("PageNotificationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Nenhum resultado.
        /// </summary>
        public static string ComponentNoResultsText {
            get {
                return ResourceManager.GetString("ComponentNoResultsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Ao trocar de plataforma você perderá o acesso a notificações com status &quot;Pendente&quot;, esse menu não será mais visível.
        /// </summary>
        public static string PagePlatformChangingWarnText {
            get {
                return ResourceManager.GetString("PagePlatformChangingWarnText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Aviso!.
        /// </summary>
        public static string PagePlatformChangingWarnTitle {
            get {
                return ResourceManager.GetString("PagePlatformChangingWarnTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não.
        /// </summary>
        public static string DialogConfirmNo {
            get {
                return ResourceManager.GetString("DialogConfirmNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Sim.
        /// </summary>
        public static string DialogConfirmYes {
            get {
                return ResourceManager.GetString("DialogConfirmYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Você deixará de receber notificações do modo de atualizações instantâneas e alguns links de email não funcionarão corretamente. Para retornar a receber estas informações você precisará deslogar-se e logar novamente.
        /// </summary>
        public static string PageMasterDetailLogoutStopReceivingPushWarn {
            get {
                return ResourceManager.GetString("PageMasterDetailLogoutStopReceivingPushWarn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não mostrar novamente.
        /// </summary>
        public static string DialogMediaViewVideoTourRotateDontShowAgain {
            get {
                return ResourceManager.GetString("DialogMediaViewVideoTourRotateDontShowAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Marque a opção abaixo se não deseja mais receber este aviso ao rotacionar o aparelho no modo Tour 360 em Vídeos.
        /// </summary>
        public static string DialogMediaViewVideoTourRotateDontShowAgainInstructions {
            get {
                return ResourceManager.GetString("DialogMediaViewVideoTourRotateDontShowAgainInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Para um melhor aproveitamento do modo Tour 360 durante a exibição de vídeos, utilize o aparelho na horizontal e permita que ele rotacione em 360º.
        /// </summary>
        public static string DialogMediaViewVideoTourRotateInstructions {
            get {
                return ResourceManager.GetString("DialogMediaViewVideoTourRotateInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Em Sala.
        /// </summary>
        public static string PageTrainingMenuInClass {
            get {
                return ResourceManager.GetString("PageTrainingMenuInClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Online.
        /// </summary>
        public static string PageTrainingMenuOnline {
            get {
                return ResourceManager.GetString("PageTrainingMenuOnline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Trilhas.
        /// </summary>
        public static string PageTrainingMenuTrail {
            get {
                return ResourceManager.GetString("PageTrainingMenuTrail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Ininterrupto.
        /// </summary>
        public static string PageTrainingAvailabilityAlways {
            get {
                return ResourceManager.GetString("PageTrainingAvailabilityAlways", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Início em: {0}.
        /// </summary>
        public static string PageTrainingAvailabilitySince {
            get {
                return ResourceManager.GetString("PageTrainingAvailabilitySince", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Início em: {0} e término em: {1}.
        /// </summary>
        public static string PageTrainingAvailabilitySinceUntil {
            get {
                return ResourceManager.GetString("PageTrainingAvailabilitySinceUntil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Término em: {0}.
        /// </summary>
        public static string PageTrainingAvailabilityUntil {
            get {
                return ResourceManager.GetString("PageTrainingAvailabilityUntil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Carregar mais.
        /// </summary>
        public static string PageTrainingGetMoreButton {
            get {
                return ResourceManager.GetString("PageTrainingGetMoreButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Atividades.
        /// </summary>
        public static string PageTrainingTitle {
            get {
                return ResourceManager.GetString("PageTrainingTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Inscrito.
        /// </summary>
        public static string TrainingPageStatusRegisteredButton {
            get {
                return ResourceManager.GetString("TrainingPageStatusRegisteredButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Aguardando aprovação.
        /// </summary>
        public static string TrainingPageStatusWaitingApprovalButton {
            get {
                return ResourceManager.GetString("TrainingPageStatusWaitingApprovalButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Aguardando inscrição.
        /// </summary>
        public static string TrainingPageStatusWaitingRegisterButton {
            get {
                return ResourceManager.GetString("TrainingPageStatusWaitingRegisterButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Inscrito.
        /// </summary>
        public static string ModelTrainingStatusRegistered {
            get {
                return ResourceManager.GetString("ModelTrainingStatusRegistered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Aguardando aprovação.
        /// </summary>
        public static string ModelTrainingStatusWaitingApproval {
            get {
                return ResourceManager.GetString("ModelTrainingStatusWaitingApproval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Aguardando inscrição.
        /// </summary>
        public static string ModelTrainingStatusWaitingRegister {
            get {
                return ResourceManager.GetString("ModelTrainingStatusWaitingRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Concluído.
        /// </summary>
        public static string ModelTrainingProgressStatusCompleted {
            get {
                return ResourceManager.GetString("ModelTrainingProgressStatusCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Reprovado.
        /// </summary>
        public static string ModelTrainingProgressStatusFailed {
            get {
                return ResourceManager.GetString("ModelTrainingProgressStatusFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Em andamento.
        /// </summary>
        public static string ModelTrainingProgressStatusInProgress {
            get {
                return ResourceManager.GetString("ModelTrainingProgressStatusInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não iniciado.
        /// </summary>
        public static string ModelTrainingProgressStatusNotStarted {
            get {
                return ResourceManager.GetString("ModelTrainingProgressStatusNotStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Situação de andamento.
        /// </summary>
        public static string ModelTrainingProgressStatus {
            get {
                return ResourceManager.GetString("ModelTrainingProgressStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Status de presença.
        /// </summary>
        public static string ModelTrainingStatus {
            get {
                return ResourceManager.GetString("ModelTrainingStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Categorias de atividades.
        /// </summary>
        public static string PageTrainingFilterCategories {
            get {
                return ResourceManager.GetString("PageTrainingFilterCategories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Pelo menos um filtro deve ser selecionado.
        /// </summary>
        public static string PageTrainingFilterCategoriesNoSelection {
            get {
                return ResourceManager.GetString("PageTrainingFilterCategoriesNoSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Ocorreu um erro ao carregar as categorias. Tente novamente mais tarde.
        /// </summary>
        public static string PageTrainingFilterCategoryLoadingError {
            get {
                return ResourceManager.GetString("PageTrainingFilterCategoryLoadingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Selecionar todas as categorias.
        /// </summary>
        public static string PageTrainingFilterCategorySelectAll {
            get {
                return ResourceManager.GetString("PageTrainingFilterCategorySelectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Aprovado.
        /// </summary>
        public static string ModelTrainingProgressStatusApproved {
            get {
                return ResourceManager.GetString("ModelTrainingProgressStatusApproved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não concluído.
        /// </summary>
        public static string ModelTrainingProgressStatusNotCompleted {
            get {
                return ResourceManager.GetString("ModelTrainingProgressStatusNotCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Filtros:.
        /// </summary>
        public static string GenericFiltersWithColon {
            get {
                return ResourceManager.GetString("GenericFiltersWithColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Texto.
        /// </summary>
        public static string GenericText {
            get {
                return ResourceManager.GetString("GenericText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Categoria.
        /// </summary>
        public static string ModelTrainingCategory {
            get {
                return ResourceManager.GetString("ModelTrainingCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Liberado em: {0}.
        /// </summary>
        public static string CompTrainingHeaderAvailabilityAcessible {
            get {
                return ResourceManager.GetString("CompTrainingHeaderAvailabilityAcessible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Solicitação de inscrição em aprovação.
        /// </summary>
        public static string CompTrainingHeaderAvailabilityWaitingApproval {
            get {
                return ResourceManager.GetString("CompTrainingHeaderAvailabilityWaitingApproval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Pré-requisitos não cumpridos.
        /// </summary>
        public static string CompTrainingHeaderAvailabilityWaitingPrerequisites {
            get {
                return ResourceManager.GetString("CompTrainingHeaderAvailabilityWaitingPrerequisites", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Aguardando inscrição.
        /// </summary>
        public static string CompTrainingHeaderAvailabilityWaitingRegister {
            get {
                return ResourceManager.GetString("CompTrainingHeaderAvailabilityWaitingRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Disponibilidade.
        /// </summary>
        public static string ModelTrainingAvailability {
            get {
                return ResourceManager.GetString("ModelTrainingAvailability", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Turma.
        /// </summary>
        public static string ModelTrainingClass {
            get {
                return ResourceManager.GetString("ModelTrainingClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Andamento.
        /// </summary>
        public static string ModelTrainingProgress {
            get {
                return ResourceManager.GetString("ModelTrainingProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Nota.
        /// </summary>
        public static string ModelTrainingScore {
            get {
                return ResourceManager.GetString("ModelTrainingScore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Para se inscrever em uma atividade, verifique se todas as informações abaixo são válidas.
        /// </summary>
        public static string PageTrainingPrerequisitesIntro {
            get {
                return ResourceManager.GetString("PageTrainingPrerequisitesIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Acessar.
        /// </summary>
        public static string PageTrainingPrerequisitesItemAccessButton {
            get {
                return ResourceManager.GetString("PageTrainingPrerequisitesItemAccessButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Turma.
        /// </summary>
        public static string PageTrainingPrerequisitesItemClass {
            get {
                return ResourceManager.GetString("PageTrainingPrerequisitesItemClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Pré-requisitos de acesso.
        /// </summary>
        public static string PageTrainingPrerequisitesItemHeader {
            get {
                return ResourceManager.GetString("PageTrainingPrerequisitesItemHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Necessário inscrição.
        /// </summary>
        public static string PageTrainingPrerequisitesItemNotInscribedButton {
            get {
                return ResourceManager.GetString("PageTrainingPrerequisitesItemNotInscribedButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Status.
        /// </summary>
        public static string PageTrainingPrerequisitesItemStatus {
            get {
                return ResourceManager.GetString("PageTrainingPrerequisitesItemStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Título.
        /// </summary>
        public static string PageTrainingPrerequisitesItemTitle {
            get {
                return ResourceManager.GetString("PageTrainingPrerequisitesItemTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Pré-requisitos.
        /// </summary>
        public static string PageTrainingPrerequisitesTitle {
            get {
                return ResourceManager.GetString("PageTrainingPrerequisitesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Você precisa estar inscrito em {0} para acessar esta atividade.
        /// </summary>
        public static string PageTrainingPrerequisitesNotInscribedAlert {
            get {
                return ResourceManager.GetString("PageTrainingPrerequisitesNotInscribedAlert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Próximo.
        /// </summary>
        public static string PageTourIntroNext {
            get {
                return ResourceManager.GetString("PageTourIntroNext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Pular.
        /// </summary>
        public static string PageTourIntroSkip {
            get {
                return ResourceManager.GetString("PageTourIntroSkip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Deseja realmente cancelar sua inscrição?.
        /// </summary>
        public static string PageTrainingDetailAlertInscriptionDelete {
            get {
                return ResourceManager.GetString("PageTrainingDetailAlertInscriptionDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Deseja realmente fazer a inscrição?.
        /// </summary>
        public static string PageTrainingDetailAlertInscriptionSave {
            get {
                return ResourceManager.GetString("PageTrainingDetailAlertInscriptionSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Inscrição.
        /// </summary>
        public static string PageTrainingDetailAlertInscriptionTitle {
            get {
                return ResourceManager.GetString("PageTrainingDetailAlertInscriptionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Acessar.
        /// </summary>
        public static string PageTrainingAccessButton {
            get {
                return ResourceManager.GetString("PageTrainingAccessButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Acessar.
        /// </summary>
        public static string PageCourseDetailTopicAccessButton {
            get {
                return ResourceManager.GetString("PageCourseDetailTopicAccessButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a {0} acesso(s).
        /// </summary>
        public static string PageCourseDetailTopicAccessCount {
            get {
                return ResourceManager.GetString("PageCourseDetailTopicAccessCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Disponivel a partir de {0}.
        /// </summary>
        public static string PageCourseDetailTopicAvailableSince {
            get {
                return ResourceManager.GetString("PageCourseDetailTopicAvailableSince", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Disponivel ate {0}.
        /// </summary>
        public static string PageCourseDetailTopicAvailableUntil {
            get {
                return ResourceManager.GetString("PageCourseDetailTopicAvailableUntil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a {0} para expirar.
        /// </summary>
        public static string PageCourseDetailTopicElapsedTime {
            get {
                return ResourceManager.GetString("PageCourseDetailTopicElapsedTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Estado: {0}.
        /// </summary>
        public static string PageCourseDetailTopicStatus {
            get {
                return ResourceManager.GetString("PageCourseDetailTopicStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Título: {0}.
        /// </summary>
        public static string PageCourseDetailTopicTitle {
            get {
                return ResourceManager.GetString("PageCourseDetailTopicTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Detalhes.
        /// </summary>
        public static string PageCourseDetailDetails {
            get {
                return ResourceManager.GetString("PageCourseDetailDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Este curso não possui tópicos.
        /// </summary>
        public static string PageCourseDetailDetailsEmpty {
            get {
                return ResourceManager.GetString("PageCourseDetailDetailsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Aprovado no Teste.
        /// </summary>
        public static string TrainingCourseTopicAvailabilityStatusApprovedInTest {
            get {
                return ResourceManager.GetString("TrainingCourseTopicAvailabilityStatusApprovedInTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Concluido.
        /// </summary>
        public static string TrainingCourseTopicAvailabilityStatusConcluded {
            get {
                return ResourceManager.GetString("TrainingCourseTopicAvailabilityStatusConcluded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Definido pelo Tutor.
        /// </summary>
        public static string TrainingCourseTopicAvailabilityStatusDefinedByTutor {
            get {
                return ResourceManager.GetString("TrainingCourseTopicAvailabilityStatusDefinedByTutor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Marcado.
        /// </summary>
        public static string TrainingCourseTopicAvailabilityStatusMarked {
            get {
                return ResourceManager.GetString("TrainingCourseTopicAvailabilityStatusMarked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Reprovado no Teste.
        /// </summary>
        public static string TrainingCourseTopicAvailabilityStatusNotApprovedInTest {
            get {
                return ResourceManager.GetString("TrainingCourseTopicAvailabilityStatusNotApprovedInTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Sem restrição.
        /// </summary>
        public static string TrainingCourseTopicAvailabilityStatusNotRestricted {
            get {
                return ResourceManager.GetString("TrainingCourseTopicAvailabilityStatusNotRestricted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Presente.
        /// </summary>
        public static string TrainingCourseTopicAvailabilityStatusPresent {
            get {
                return ResourceManager.GetString("TrainingCourseTopicAvailabilityStatusPresent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Visualizou o Teste não concluído.
        /// </summary>
        public static string TrainingCourseTopicAvailabilityStatusViewFinishedTest {
            get {
                return ResourceManager.GetString("TrainingCourseTopicAvailabilityStatusViewFinishedTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Visualizar itens.
        /// </summary>
        public static string PageTrailItemShowItems {
            get {
                return ResourceManager.GetString("PageTrailItemShowItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Próximo.
        /// </summary>
        public static string DialogTrailDetailGetNextButton {
            get {
                return ResourceManager.GetString("DialogTrailDetailGetNextButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Anterior.
        /// </summary>
        public static string DialogTrailDetailGetPreviousButton {
            get {
                return ResourceManager.GetString("DialogTrailDetailGetPreviousButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a {0} de {1} Podendo fazer o download.
        /// </summary>
        public static string DialogTrailDetailProgress {
            get {
                return ResourceManager.GetString("DialogTrailDetailProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não foi acessar o item, tente novamente em instantes.
        /// </summary>
        public static string PageTrainingTrailAlertError {
            get {
                return ResourceManager.GetString("PageTrainingTrailAlertError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Concluído.
        /// </summary>
        public static string PageTrainingTrailItemInformalCompleteAlertSuccess {
            get {
                return ResourceManager.GetString("PageTrainingTrailItemInformalCompleteAlertSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Deseja confirmar a conclusão?.
        /// </summary>
        public static string PageTrainingTrailItemInformalCompleteAlertWarn {
            get {
                return ResourceManager.GetString("PageTrainingTrailItemInformalCompleteAlertWarn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Conclusão.
        /// </summary>
        public static string PageTrainingTrailItemInformalCompleteButton {
            get {
                return ResourceManager.GetString("PageTrainingTrailItemInformalCompleteButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Descrição: {0}.
        /// </summary>
        public static string PageTrainingTrailItemInformalDescription {
            get {
                return ResourceManager.GetString("PageTrainingTrailItemInformalDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Gênero: {0}.
        /// </summary>
        public static string PageTrainingTrailItemInformalGenre {
            get {
                return ResourceManager.GetString("PageTrainingTrailItemInformalGenre", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Sinopse: {0}.
        /// </summary>
        public static string PageTrainingTrailItemInformalSynopsis {
            get {
                return ResourceManager.GetString("PageTrainingTrailItemInformalSynopsis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Título: {0}.
        /// </summary>
        public static string PageTrainingTrailItemInformalTitle {
            get {
                return ResourceManager.GetString("PageTrainingTrailItemInformalTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a URL: {0}.
        /// </summary>
        public static string PageTrainingTrailItemInformalUrl {
            get {
                return ResourceManager.GetString("PageTrainingTrailItemInformalUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Aprovado.
        /// </summary>
        public static string ModelTrainingTrailItemPreRequisiteTypeApproved {
            get {
                return ResourceManager.GetString("ModelTrainingTrailItemPreRequisiteTypeApproved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Concluído.
        /// </summary>
        public static string ModelTrainingTrailItemPreRequisiteTypeConcluded {
            get {
                return ResourceManager.GetString("ModelTrainingTrailItemPreRequisiteTypeConcluded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Contexto.
        /// </summary>
        public static string PageMediaClassContextTitle {
            get {
                return ResourceManager.GetString("PageMediaClassContextTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Para fazer a leitura do QR code é preciso dar permissão de acessar a câmera ao aplicativo. Acesse o gerenciador de aplicativos para isto.
        /// </summary>
        public static string PageQRCodeScannerAccessPermissionsDenied {
            get {
                return ResourceManager.GetString("PageQRCodeScannerAccessPermissionsDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Baixar a Versão.
        /// </summary>
        public static string PageCoreVesionUpdateButtonAccess {
            get {
                return ResourceManager.GetString("PageCoreVesionUpdateButtonAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Agora não.
        /// </summary>
        public static string PageCoreVesionUpdateButtonNotNow {
            get {
                return ResourceManager.GetString("PageCoreVesionUpdateButtonNotNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Para baixar a versão mais recente pressione o botão &quot;Baixar a Versão&quot;, você será direcionado para a página de download onde poderá realizar o download desta versão..
        /// </summary>
        public static string PageCoreVesionUpdateInstructions {
            get {
                return ResourceManager.GetString("PageCoreVesionUpdateInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Verifique se o retorno VPP contém os dados necessários para o aplicativo atualizar corretamente..
        /// </summary>
        public static string PageCoreVesionUpdateInstructionsVPP {
            get {
                return ResourceManager.GetString("PageCoreVesionUpdateInstructionsVPP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Para o aplicativo corretamente o retorno deve conter os dados apple_id, bundle_id e link_download..
        /// </summary>
        public static string PageCoreVesionUpdateInstructionsVPPStep1 {
            get {
                return ResourceManager.GetString("PageCoreVesionUpdateInstructionsVPPStep1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Cada um desses itens deve estar devidamente preenchido corretamente. Em caso de erro entre em contato com o suporte..
        /// </summary>
        public static string PageCoreVesionUpdateInstructionsVPPStep2 {
            get {
                return ResourceManager.GetString("PageCoreVesionUpdateInstructionsVPPStep2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Caso o aplicativo não reconheça a URL informada ela será redirecionada para o link no item link_download..
        /// </summary>
        public static string PageCoreVesionUpdateInstructionsVPPStep3 {
            get {
                return ResourceManager.GetString("PageCoreVesionUpdateInstructionsVPPStep3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Caso o item link_donwload não esteja preenchido o aplicativo irá abrir a URL informada caso a mesma consiga ser aberta..
        /// </summary>
        public static string PageCoreVesionUpdateInstructionsVPPStep4 {
            get {
                return ResourceManager.GetString("PageCoreVesionUpdateInstructionsVPPStep4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Existe uma nova versão para baixar.
        /// </summary>
        public static string PageCoreVesionUpdateMandatoryTitle {
            get {
                return ResourceManager.GetString("PageCoreVesionUpdateMandatoryTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Atualizar a versão.
        /// </summary>
        public static string PageCoreVesionUpdateTitle {
            get {
                return ResourceManager.GetString("PageCoreVesionUpdateTitle", resourceCulture);
            }
        }
    }
}
