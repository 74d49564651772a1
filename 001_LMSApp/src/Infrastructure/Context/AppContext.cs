/*
 * Holds the per-session application state exposed through IAppContext: culture, platform,
 * configurations, current user, menu and its conversion map, skin, terms-of-use flag and cookies.
 * Every member is a plain settable property except IsLogged, which is computed from User.
 */
using LMS.App.Domain.Entities.Core;
using LMS.App.Domain.Entities.Media;
using LMS.App.Domain.Entities.Core.Menu;
using LMS.App.Domain.Entities.Security;
using System;
using System.Collections.Generic;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Enum.Core;
using System.Net;

namespace LMS.App.Infrastructure.Context
{
    public class AppContext : IAppContext
    {
        public string Culture { get; set; }
        public MenuItem SearchItem { get; set; }
        public Platform Platform { get; set; }
        public Configurations Configurations { get; set; }
        public User User { get; set; }
        public IEnumerable<MenuItem> Menu { get; set; }
        public Dictionary<string, string> MenuConversions { get; set; }
        public LMSSkin? Skin { get; set; }
        public bool? TermOfUseIsAccepted { get; set; }

        /// <summary>
        /// Reads through to User and yields false when User is null, so callers need not check User
        /// first.
        /// </summary>
        public bool IsLogged
        {
            get
            {
                return User?.IsLogged ?? false;
            }
        }
        public IEnumerable<Cookie> Cookies { get; set; }
    }
}
