/*
 * A news item with its category, dates, creator id and name, view and comment counts, a read flag,
 * keywords, description highlights and a face image.
 */
using System;
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.News
{
    public class NewsItem : Entity
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string CategoryId { get; set; }
        public string CategoryName { get; set; }
        public DateTime? CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public int? CreatorId { get; set; }
        /// <summary>
        /// Creator holds a name string here, unlike the User-typed Creator on other models.
        /// </summary>
        public string Creator { get; set; }
        public int? ViewsCount { get; set; }
        public int? CommentsCount { get; set; }
        public bool? IsRead { get; set; }
        public IList<string> DescriptionHighlights { get; set; }
        public string FaceImage { get; set; }
        public IList<string> Keywords { get; set; }
    }
}
