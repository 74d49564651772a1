/*
 * Keeps application settings in a repository and can rebuild them from defaults. Get searches the
 * fully loaded list in memory by identifier. ResetToDefault deletes every stored setting, then
 * writes one fresh record per SettingIdentifier member, reading its type and value by reflection
 * from SettingDefaultType and SettingDefaultValue.
 */
using LMS.App.Domain.Contracts.Application.App;
using LMS.App.Domain.Contracts.Infrastructure.Database;
using LMS.App.Domain.Entities.App;
using LMS.App.Domain.Enum.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LMS.App.Application.App
{
    public class SettingService : ISettingService
    {
        private readonly IRepository<Setting> _repository;

        public SettingService(IRepository<Setting> repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Returns null when no stored setting has the identifier; if several share it, the first
        /// in repository order wins.
        /// </summary>
        public Setting Get(SettingIdentifier identifier)
        {
            return List()
                .Where(x => x.Identifier == identifier)
                .FirstOrDefault();
        }

        public IEnumerable<Setting> List()
        {
            return _repository
                .List()
                .ToList();
        }

        public Setting SaveOrUpdate(Setting value)
        {
            return _repository.SaveOrUpdate(value);
        }

        public void ResetToDefault() 
        {
            _repository.Delete(List());

            // Deletion runs first, so after the loop there is one setting for each enum member.
            foreach (var value in Enum.GetValues(typeof(SettingIdentifier)).Cast<SettingIdentifier>())
            { 
                InsertDefaultSetting(value);
            }
        }

        private void InsertDefaultSetting(SettingIdentifier identifier) 
        {
            var propertyName = identifier.ToString();

            // Each enum member's name must match a public static property on both default classes;
            // the type property's value is cast to SettingType and the value property is stored as
            // its ToString text.
            var type = (SettingType)typeof(Domain.Enum.Core.SettingDefaultType).GetProperty(propertyName).GetValue(null);
            var value = typeof(Domain.Enum.Core.SettingDefaultValue).GetProperty(propertyName).GetValue(null).ToString();

            SaveOrUpdate(new Setting
            {
                Identifier = identifier
            ,
                IdentifierText = propertyName
            ,
                Type = type
            ,
                Value = value
            });
        }
    }
}
