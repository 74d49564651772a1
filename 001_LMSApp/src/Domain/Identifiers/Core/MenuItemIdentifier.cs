/*
 * Menu item identifiers held as string constants. Most values differ from their constant names, so
 * code must pass the constant, not the member name as text. Blog's value is lowercase while the
 * others start with a capital, which matters wherever a comparison is case-sensitive. Calendar,
 * CourseCatalog and Search hold distinct values, so each must be matched separately.
 */
namespace LMS.App.Domain.Identifiers.Core
{
    public static class MenuItemIdentifier
    {
        public const string Blog = "blog";
        public const string Calendar = "CalendarioCursos";
        public const string Certificate = "Certificados";
		public const string Community = "Comunidade";
        public const string CourseCatalog = "CatalogoCursos";
        public const string Forum = "Forum";
        public const string Gamification = "Gamification";
        public const string Faq = "CentralAjuda";
        public const string History = "Historico";
        public const string Home = "Home";
        public const string Media = "MidiaDigital";
        public const string Message = "CentralMensagens";
        public const string MyAccount = "MinhaConta";
        public const string MyPanel = "MeuPainel";
        public const string News = "Noticias";
        public const string NoticeBoard = "MuralAvisos";
        public const string Survey = "Pesquisas";
        public const string Training = "Treinamentos";
        public const string Search = "Pesquisa";
    }
}
