/*
 * Sets up AutoMapper's static mapper with two-way maps between the user-info and test-result
 * models and their DTOs, and one-way maps from the token and test-kind DTOs to their models. Only
 * Birthday is converted by hand, through the nested resolvers: it is a DateTime on the model and a
 * string on the DTO.
 */
using AutoMapper;
using System;

namespace moustique
{
    public class Bootstrapper
    {
        public Bootstrapper()
        {
        }

        public void AutoMapper()
        {
            // Mapper.Initialize configures the static Mapper, so this must run before any static
            // Mapper.Map call.
            Mapper.Initialize(cfg =>
            {
                // Names are matched whole: splitting them (LastNameSpel -> LastName.Spel) makes AutoMapper 8
                // probe string's members through Enumerable's generic extensions, which .NET 7+ refuses.
                cfg.DestinationMemberNamingConvention = new LowerUnderscoreNamingConvention();
                cfg.CreateMap<UserInfoModel, UserInfoDto>()
                    .ForMember(dest => dest.Birthday,
                                        opt => opt.MapFrom<UserInfoDtoBirthdayResolver>());

                cfg.CreateMap<KensaResultModel, KensaResultDto>();

                cfg.CreateMap<UserInfoDto, UserInfoModel>()
                    .ForMember(dest => dest.Birthday,
                                        opt => opt.MapFrom<UserInfoBirthdayResolver>());

                cfg.CreateMap<KensaResultDto, KensaResultModel>();

                cfg.CreateMap<ResponceTokenDto, ResponceTokenModel>();
                cfg.CreateMap<TestKindItemDto, TestKindItemModel>();
            });
        }

        public class UserInfoBirthdayResolver : IValueResolver<UserInfoDto, UserInfoModel, DateTime>
        {
            public DateTime Resolve(UserInfoDto source, UserInfoModel destination, DateTime destMember, ResolutionContext context)
            {
                // If the text is null or not a date in the current culture, TryParse leaves result
                // at DateTime.MinValue, so a bad birthday maps quietly instead of throwing.
                DateTime.TryParse(source.Birthday, out var result);
                return result;
            }
        }

        public class UserInfoDtoCountryResolver : IValueResolver<UserInfoModel, UserInfoDto, int>
        {
            public int Resolve(UserInfoModel source, UserInfoDto destination, int destMember, ResolutionContext context)
            {
                // int.Parse throws on null or non-numeric text: "81" gives 81, but "" raises
                // FormatException.
                return int.Parse(source.Country);
            }
        }

        public class UserInfoDtoBirthdayResolver : IValueResolver<UserInfoModel, UserInfoDto, string>
        {
            public string Resolve(UserInfoModel source, UserInfoDto destination, string destMember, ResolutionContext context)
            {
                // This formats with the current culture's default pattern, and the reverse
                // resolver parses with the current culture too, so a round trip needs the same
                // culture in both directions.
                return source.Birthday.ToString();
            }
        }
    }
}
