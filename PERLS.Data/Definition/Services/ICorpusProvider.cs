using System;
using System.Collections.Generic;

namespace PERLS.Data.Definition.Services
{
    /// <summary>
    /// The learning server: what the app reads from it and the changes the learner's taps send.
    /// </summary>
    public interface ICorpusProvider
    {
        Uri Address { get; }

        bool IsEnabled(string flag);

        /// <summary>
        /// The items of a named list: recommendations, new, trending, following, podcasts, bookmarks or history.
        /// </summary>
        IList<Item> GetItems(string list);

        IList<Item> Search(string query);

        IList<Badge> GetBadges();

        IList<Certificate> GetCertificates();

        /// <summary>
        /// Fetches the certificate's file and returns where it was saved.
        /// </summary>
        string DownloadCertificate(Certificate certificate);

        IList<Goal> GetGoals();

        IList<Stat> GetStats();

        IList<Group> GetGroups();

        IList<Note> GetNotes();

        IList<Block> GetBlocks();

        void SetBookmark(Item item, bool bookmarked);

        void SetGoalTarget(Goal goal, int target);

        void SetReminder(TimeSpan time);

        void Suggest(string suggestion);

        void MarkViewed(Item item);
    }
}
