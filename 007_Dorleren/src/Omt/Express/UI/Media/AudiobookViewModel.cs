/*
 * Builds the view-model node for one audiobook from its parts. The title and author come from the
 * first part, the description holds the total length, and each part becomes a child track in the
 * order given.
 */
using Dorleren.Omt.Service.Media;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Express.UI.Media
{
    public class AudiobookViewModel : MusicItemViewModel
    {
        public AudiobookViewModel(List<AudioBook> audioBooks, string artist, string album)
           : base(artist, album, audioBooks.All(i => i.ExistsOnDevice))
        {
            if (audioBooks == null || audioBooks.Count == 0)
            {
                throw new ArgumentException("At least one audioBook must be supplied.");
            }

            var firstAudioBook = audioBooks.First();
            Title = firstAudioBook.Album;
            Description = firstAudioBook.Author;
            // The length is the sum of the ticks of every part. For example, parts of 1 h and 30
            // min give 1 h 30 min before formatting.
            SecondaryDescription = MusicHelpers.TimeSpanToExtendedString( new TimeSpan(audioBooks.Sum(au => au.Duration.Ticks)));

            Items = new List<MusicItemViewModel>(audioBooks.Select(x => new TrackViewModel(x, this))
                                                                    .ToList());
        }
    }
}
