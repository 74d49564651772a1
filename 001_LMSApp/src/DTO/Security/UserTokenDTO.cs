/*
 * Pairs a token string with its UserTokenType; both members are virtual.
 */
using System;
using LMS.App.Domain.Enum.Security;

namespace LMS.App.DTO.Security
{
    public class UserTokenDTO
    {
        public virtual string Token { get; set; }

        public virtual UserTokenType Type { get; set; }
    }
}
