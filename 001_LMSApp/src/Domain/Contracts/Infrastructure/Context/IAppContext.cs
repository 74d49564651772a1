/*
 * Contract for shared app-wide state, all of it settable: culture, platform, configurations, user,
 * the menu with its conversions and search item, skin, terms-of-use acceptance, and cookies.
 * IsLogged is read-only. Skin and TermOfUseIsAccepted are nullable, so each can hold an unset
 * value.
 */
using System.Collections.Generic;
using System.Net;
using LMS.App.Domain.Entities.Core;
using LMS.App.Domain.Entities.Core.Menu;
using LMS.App.Domain.Entities.Security;
using LMS.App.Domain.Enum.Core;

namespace LMS.App.Domain.Contracts.Infrastructure.Context
{
    public interface IAppContext
    {
        string Culture { get; set; }

        MenuItem SearchItem { get; set; }

        Platform Platform { get; set; }

        Configurations Configurations { get; set; }

        User User { get; set; }

        IEnumerable<MenuItem> Menu { get; set; }

        Dictionary<string, string> MenuConversions { get; set; }

        LMSSkin? Skin { get; set; }

        bool? TermOfUseIsAccepted { get; set; }

        IEnumerable<Cookie> Cookies { get; set; }

        bool IsLogged { get; }
    }
}
