/*
 * Plain data records for what the learning server returns: items, badges, certificates, goals,
 * stats, groups, notes and dashboard blocks. They hold no logic; view models wrap them and read
 * their properties.
 */
using System;
using System.Collections.Generic;

namespace PERLS.Data.Definition
{
    public class Item
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Image { get; set; }

        public string Url { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// Tags and Lists start as empty lists rather than null, so readers can enumerate them at
        /// once.
        /// </summary>
        public List<string> Tags { get; set; } = new List<string>();

        public List<string> Lists { get; set; } = new List<string>();

        public int Lessons { get; set; }

        public bool Completed { get; set; }

        public bool Bookmarked { get; set; }

        /// <summary>
        /// Nullable, so an item may carry no view time.
        /// </summary>
        public DateTime? Viewed { get; set; }

        public string Reason { get; set; }
    }

    public class Badge
    {
        public string Label { get; set; }

        public string Description { get; set; }

        public string ImageUri { get; set; }
    }

    public class Certificate
    {
        public string Id { get; set; }

        /// <summary>
        /// Shown as the certificate's title by CertificateViewModel.
        /// </summary>
        public string Item { get; set; }

        public DateTime Earned { get; set; }

        public string Image { get; set; }
    }

    public class Goal
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public int Current { get; set; }

        public int Target { get; set; }

        public string ContentType { get; set; }
    }

    public class Stat
    {
        public int Count { get; set; }

        public string Label { get; set; }
    }

    public class Group
    {
        public string Name { get; set; }

        public string Image { get; set; }

        public string Url { get; set; }

        public bool Joined { get; set; }
    }

    public class Note
    {
        public string Text { get; set; }

        public string ItemId { get; set; }

        /// <summary>
        /// NoteViewModel reads this object, not ItemId, and copes with it being null.
        /// </summary>
        public Item Item { get; set; }
    }

    public class Block
    {
        public string Type { get; set; }

        public string Image { get; set; }

        public string Message { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// Starts empty, while Items stays null until set; CardBlockViewModel maps Items.
        /// </summary>
        public List<string> ItemIds { get; set; } = new List<string>();

        public List<Item> Items { get; set; }
    }
}
