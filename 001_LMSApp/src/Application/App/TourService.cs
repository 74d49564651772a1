/*
 * Tracks views of named tours in a repository. MarkAsViewed finds the first Tour with the name, or
 * creates one at 0, and increments it. HasViewed reports whether any entry with that name has a
 * positive count.
 */
using LMS.App.Domain.Contracts.Application.App;
using LMS.App.Domain.Contracts.Infrastructure.Database;
using LMS.App.Domain.Entities.App;
using System;
using System.Linq;

namespace LMS.App.Application.App
{
    public class TourService : ITourService
    {
        private readonly IRepository<Tour> _repository;

        public TourService(IRepository<Tour> repository)
        {
            _repository = repository;
        }

        public void MarkAsViewed(string name)
        {
            // A name already viewed is left alone, so this path normally moves a count from 0 to 1
            // and never higher.
            if (HasViewed(name) == false)
            {
                var tour = _repository.List().Where(x => x.Name == name).FirstOrDefault() ?? new Tour { Name = name, ViewCount = 0 };
                tour.ViewCount++;

                _repository.SaveOrUpdate(tour);
            }
        }

        public bool HasViewed(string name)
        {
            return _repository.List().Where(x => x.Name == name && x.ViewCount > 0).Count() > 0;
        }
    }
}
