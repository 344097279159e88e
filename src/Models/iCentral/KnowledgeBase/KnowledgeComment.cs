/*
 * Display form of one article comment, with author, article and comment ids, text, time, votes and
 * a next-page URI.
 */
using System;

namespace ValmeRia.Models.iCentral.KnowledgeBase
{
    public class KnowledgeComment
    {
        public string PostedBy { get; set; }
        public int ArticleId { get; set; }
        public int Id { get; set; }
        public string NextPageUri { get; set; }
        public string Text { get; set; }
        public DateTime PostedOn { get; set; }
        public int Votes { get; set; }
    }
}
