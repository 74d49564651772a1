/*
 * Extends MediaBasicDTO with descriptive and display data: description, type, creation time,
 * download permission, counters, rating, visibility, an optional date range, and category and
 * segment lists. Each setter follows the base pattern. It returns early on an equal value and
 * otherwise stores it and calls the inherited protected OnPropertyChanged. Subscribers to the base
 * PropertyChanged event therefore also receive changes to these properties, under their own names.
 */
using System;
using System.Collections.Generic;

namespace LMS.App.DTO.Media
{
	public class MediaDTO : MediaBasicDTO
	{
		private string? _description;
		private MediaTypeBasicDTO? _type;
		private DateTime _createdOn;
		private bool _allowDownload;
		private int _viewCount;
		private int _commentsCount;
		private double _rating;
		private bool _visibleOnMedias;
		private DateTime? _initialDate;
		private DateTime? _finalDate;
		private IEnumerable<SimpleDataDTO>? _categories;
		private IEnumerable<SimpleDataDTO>? _segments;

		public string? Description
		{
			get => _description;
			set
			{
				if (string.Equals(_description, value, StringComparison.Ordinal))
				{
					return;
				}

				_description = value;
				OnPropertyChanged();
			}
		}

		public MediaTypeBasicDTO? Type
		{
			get => _type;
			set
			{
				if (Equals(_type, value))
				{
					return;
				}

				_type = value;
				OnPropertyChanged();
			}
		}

		public DateTime CreatedOn
		{
			get => _createdOn;
			set
			{
				if (_createdOn == value)
				{
					return;
				}

				_createdOn = value;
				OnPropertyChanged();
			}
		}

		public bool AllowDownload
		{
			get => _allowDownload;
			set
			{
				if (_allowDownload == value)
				{
					return;
				}

				_allowDownload = value;
				OnPropertyChanged();
			}
		}

		public int ViewCount
		{
			get => _viewCount;
			set
			{
				if (_viewCount == value)
				{
					return;
				}

				_viewCount = value;
				OnPropertyChanged();
			}
		}

		public int CommentsCount
		{
			get => _commentsCount;
			set
			{
				if (_commentsCount == value)
				{
					return;
				}

				_commentsCount = value;
				OnPropertyChanged();
			}
		}

		public double Rating
		{
			get => _rating;
			set
			{
				// Double equality treats NaN as unequal to itself, so assigning NaN when Rating is
				// already NaN raises the event again every time.
				if (_rating == value)
				{
					return;
				}

				_rating = value;
				OnPropertyChanged();
			}
		}

		public bool VisibleOnMedias
		{
			get => _visibleOnMedias;
			set
			{
				if (_visibleOnMedias == value)
				{
					return;
				}

				_visibleOnMedias = value;
				OnPropertyChanged();
			}
		}

		public DateTime? InitialDate
		{
			get => _initialDate;
			set
			{
				// The comparison is lifted over nullables: null against null is equal and returns
				// early, while null against a date is unequal and raises the event.
				if (_initialDate == value)
				{
					return;
				}

				_initialDate = value;
				OnPropertyChanged();
			}
		}

		public DateTime? FinalDate
		{
			get => _finalDate;
			set
			{
				if (_finalDate == value)
				{
					return;
				}

				_finalDate = value;
				OnPropertyChanged();
			}
		}

		public IEnumerable<SimpleDataDTO>? Categories
		{
			get => _categories;
			set
			{
				// For List<T> and arrays, which do not override Equals, this is reference
				// equality. A new collection with identical items raises the event, while adding
				// items to the current instance raises nothing.
				if (Equals(_categories, value))
				{
					return;
				}

				_categories = value;
				OnPropertyChanged();
			}
		}

		public IEnumerable<SimpleDataDTO>? Segments
		{
			get => _segments;
			set
			{
				if (Equals(_segments, value))
				{
					return;
				}

				_segments = value;
				OnPropertyChanged();
			}
		}
	}
}
